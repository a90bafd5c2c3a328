/*
 * Reads chosen Acc migrations as operation lists without running them. The migration is created
 * through the context's migrations assembly, and its protected Up is invoked on a fresh
 * MigrationBuilder. One theory checks the created tables against SQL Server's rules and against
 * the current model: non-null key columns, foreign-key types that match the referenced key, and
 * index columns. Two facts check order within a step: each dropped column is named by an earlier
 * SQL operation, and each production total is filled before its column becomes NOT NULL.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Xunit;

namespace JallaLio.Tests
{
    /// <summary>
    /// Acc steps read from their operations as the migrator builds them: what SQL Server would refuse
    /// (a key on a nullable column, an index on a column the table lacks, a foreign key of another type
    /// than the key it references) and what it would lose (a column dropped before its values are copied).
    /// </summary>
    public class AccStepSchemaTests
    {
        /// <summary>
        /// Up is protected, so it is reached by reflection. Passing "SqlServer" to CreateMigration
        /// and the SQL Server provider name to the builder makes provider checks inside Up take the
        /// SQL Server branch. An id that the assembly's Migrations dictionary lacks throws.
        /// </summary>
        private static IReadOnlyList<MigrationOperation> UpOperations(DbContext context, string id)
        {
            var assembly = context.GetService<IMigrationsAssembly>();
            var migration = assembly.CreateMigration(assembly.Migrations[id], "SqlServer");
            var builder = new MigrationBuilder("Microsoft.EntityFrameworkCore.SqlServer");
            typeof(Migration).GetMethod("Up", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(migration, new object[] { builder });
            return builder.Operations;
        }

        [Theory]
        [InlineData("20230219082628_Add_Accounts_Table")]
        [InlineData("20231115100446_Add_SanadStatusReportUpdates")]
        public void Acc_step_creates_tables_whose_keys_and_indexes_SQL_Server_accepts(string id)
        {
            using (var context = ModelTests.Create("Acc"))
            {
                var model = context.Model;
                var operations = UpOperations(context, id);
                // Tables are keyed by name, and each table's columns are keyed by column name.
                // ToDictionary throws if one step creates the same table twice.
                var tables = operations.OfType<CreateTableOperation>().ToDictionary(t => t.Name, t => t.Columns.ToDictionary(c => c.Name));
                Assert.NotEmpty(tables);

                foreach (var table in operations.OfType<CreateTableOperation>())
                {
                    // SQL Server refuses a primary key on a nullable column, so each key column
                    // must be non-nullable.
                    Assert.All(table.PrimaryKey.Columns, c => Assert.False(tables[table.Name][c].IsNullable, table.Name + "." + c));
                    foreach (var fk in table.ForeignKeys)
                    {
                        // The referenced column is looked up in the current model, not the
                        // migration's snapshot. Single needs exactly one entity on that table and
                        // a single-column key, or the lookup throws.
                        var principal = model.GetEntityTypes().Single(e => e.GetTableName() == fk.PrincipalTable)
                            .GetProperties().Single(p => p.GetColumnName() == fk.PrincipalColumns.Single());
                        Assert.Equal(principal.ClrType, tables[table.Name][fk.Columns.Single()].ClrType);
                    }
                }

                // Model indexes are keyed by name. Only indexes on tables created in this step are
                // checked, and one absent from the model has only its columns checked.
                var modelIndexes = model.GetEntityTypes().SelectMany(e => e.GetIndexes())
                    .ToDictionary(i => i.GetName(), i => i.Properties.Select(p => p.GetColumnName()).ToList());
                foreach (var index in operations.OfType<CreateIndexOperation>().Where(i => tables.ContainsKey(i.Table)))
                {
                    Assert.All(index.Columns, c => Assert.True(tables[index.Table].ContainsKey(c), index.Name + ": no column " + c));
                    if (modelIndexes.TryGetValue(index.Name, out var mapped)) Assert.Equal(mapped, index.Columns);
                }
            }
        }

        [Fact]
        public void Acc_Sayadi_step_copies_the_cheque_holder_names_and_codes_before_it_drops_their_columns()
        {
            using (var context = ModelTests.Create("Acc"))
            {
                var operations = UpOperations(context, "20221026054756_Add_SayadiIdentity_in_ViewChequeM").ToList();
                var drops = operations.OfType<DropColumnOperation>().ToList();

                // Exactly six columns are dropped in this step.
                Assert.Equal(6, drops.Count);
                // Each drop needs an earlier SqlOperation in the list whose text contains both the
                // bracketed table and the bracketed column. For a drop of column X on table T,
                // some prior SQL must contain "[T]" and "[X]".
                Assert.All(drops, d => Assert.Contains(operations.Take(operations.IndexOf(d)).OfType<SqlOperation>(),
                    s => s.Sql.Contains("[" + d.Table + "]") && s.Sql.Contains("[" + d.Name + "]")));
            }
        }

        [Fact]
        public void Acc_Improve_Tolid_step_fills_the_production_totals_left_null_before_it_makes_them_required()
        {
            using (var context = ModelTests.Create("Acc"))
            {
                // The generated SQL Server commands are joined into one script so that positions
                // in it can be compared.
                var sql = string.Join("\n", context.GetService<IMigrationsSqlGenerator>()
                    .Generate(UpOperations(context, "20211028093701_Improve_Tolid"), context.Model).Select(c => c.CommandText));

                foreach (var column in new[] { "SumMavad", "SumMahsol", "SumHazine" })
                {
                    var alter = sql.IndexOf("ALTER COLUMN [" + column + "] decimal(18, 3) NOT NULL", System.StringComparison.Ordinal);
                    var fill = sql.IndexOf("[" + column + "] = ISNULL([" + column + "], 0)", System.StringComparison.Ordinal);
                    Assert.True(alter > 0, column);
                    // IndexOf gives -1 for text it can't find. A fill at 120 with the alter at 480
                    // passes, while a missing fill (-1) or a fill after the alter fails.
                    Assert.InRange(fill, 0, alter);
                }
            }
        }
    }
}
