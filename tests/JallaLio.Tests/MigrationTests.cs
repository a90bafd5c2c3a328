using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Xunit;

namespace JallaLio.Tests
{
    /// <summary>
    /// The migrations EF finds for each context (the classes marked [DbContext(context)] and
    /// [Migration(id)]) come each once, ordered by id, and each id starts with its 14-digit timestamp.
    /// </summary>
    public class MigrationTests
    {
        [Theory]
        [MemberData(nameof(ModelTests.Contexts), MemberType = typeof(ModelTests))]
        public void Migrations_assembly_lists_every_migration_id_once_in_order(string name)
        {
            using (var context = ModelTests.Create(name))
            {
                var listed = context.GetService<IMigrationsAssembly>().Migrations;
                var ids = context.Database.GetMigrations().ToList();

                var declared = typeof(BaseModelContext).Assembly.GetTypes()
                    .Where(t => typeof(Migration).IsAssignableFrom(t) && !t.IsAbstract)
                    .Where(t => t.GetCustomAttribute<DbContextAttribute>()?.ContextType == context.GetType())
                    .Select(t => t.GetCustomAttribute<MigrationAttribute>()?.Id)
                    .Where(id => id != null)
                    .ToList();

                Assert.NotEmpty(ids);
                Assert.Equal(declared.Count, declared.Distinct().Count());
                Assert.Equal(declared.OrderBy(i => i, StringComparer.Ordinal), ids);
                Assert.Equal(ids, listed.Keys);
                Assert.Equal(ids.OrderBy(i => i, StringComparer.Ordinal), ids);
                Assert.All(ids, id => Assert.Matches(@"^\d{14}_[\w-]+$", id));

                // Each listed migration can be made as the migrator makes it (its steps are read
                // when it runs; some read SQL scripts the tree does not hold yet).
                foreach (var type in listed.Values)
                    Assert.NotNull(context.GetService<IMigrationsAssembly>().CreateMigration(type, "SqlServer"));
            }
        }

        [Fact]
        public void Adv_first_migration_creates_the_tables_the_Adv_model_maps_and_drops_them_again()
        {
            using (var context = ModelTests.Create("Adv"))
            {
                var assembly = context.GetService<IMigrationsAssembly>();
                var migration = assembly.CreateMigration(assembly.Migrations.Values.Single(), "SqlServer");

                var created = migration.UpOperations.OfType<Microsoft.EntityFrameworkCore.Migrations.Operations.CreateTableOperation>()
                    .Select(o => o.Name).OrderBy(n => n).ToList();
                var dropped = migration.DownOperations.OfType<Microsoft.EntityFrameworkCore.Migrations.Operations.DropTableOperation>()
                    .Select(o => o.Name).OrderBy(n => n).ToList();
                var mapped = context.Model.GetEntityTypes().Select(e => e.GetTableName()).Distinct().OrderBy(n => n).ToList();

                Assert.Equal(mapped, created);
                Assert.Equal(created, dropped);
            }
        }

        [Fact]
        public void Global_first_migration_creates_the_tables_its_Down_drops()
        {
            using (var context = ModelTests.Create("Global"))
            {
                var assembly = context.GetService<IMigrationsAssembly>();
                Assert.EndsWith("_Global_FirstMigration", assembly.Migrations.Keys.First());
                var migration = assembly.CreateMigration(assembly.Migrations.Values.First(), "SqlServer");

                var created = migration.UpOperations.OfType<CreateTableOperation>().Select(o => o.Name).OrderBy(n => n).ToList();
                var dropped = migration.DownOperations.OfType<DropTableOperation>().Select(o => o.Name).OrderBy(n => n).ToList();

                Assert.Equal(dropped, created);
                Assert.All(migration.UpOperations.OfType<CreateIndexOperation>(), i => Assert.Contains(i.Table, created));
            }
        }

        /// <summary>
        /// Both contexts migrate one database: the ticket tables the Global model maps (which the
        /// ticket repositories query) are created by the two contexts' steps, read from their
        /// operations in order (raw SQL aside), with every column the model maps. The tree's steps
        /// create only part of the two models' other tables (the first Acc step's Up() and many later
        /// steps are not in it).
        /// </summary>
        [Fact]
        public void Acc_and_Global_migrations_together_create_the_ticket_tables_and_columns_the_Global_model_maps()
        {
            var tables = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            var mapped = new List<(string Table, string Column)>();
            foreach (var name in new[] { "Acc", "Global" })
                using (var context = ModelTests.Create(name))
                {
                    var assembly = context.GetService<IMigrationsAssembly>();
                    foreach (var type in assembly.Migrations.Values)
                        foreach (var operation in UpOperations(assembly.CreateMigration(type, "SqlServer")))
                            Apply(tables, operation);
                    mapped.AddRange(context.Model.GetEntityTypes().Where(e => e.GetTableName() != null)
                        .SelectMany(e => e.GetProperties().Select(p => (e.GetTableName(), p.GetColumnName()))));
                }

            var tickets = mapped.Where(c => c.Table.StartsWith("Global_Ticket")).ToList();
            Assert.Equal(4, tickets.Select(c => c.Table).Distinct().Count());
            var missing = tickets.Where(c => !tables.TryGetValue(c.Table, out var columns) || !columns.Contains(c.Column))
                .Select(c => c.Table + "." + c.Column).ToList();
            Assert.True(missing.Count == 0, "Mapped but created by no step: " + string.Join(", ", missing));
        }

        /// <summary>
        /// Replayed in order on one database, a step changes, indexes and keys to only tables that a
        /// step before it (or the first Acc step, whose Up() the tree lacks but whose Down() drops
        /// them) or the step itself makes: a piece of another product's schema stops MigrateAsync there.
        /// </summary>
        [Theory]
        [InlineData("20230813153910_Add_Bill_and_Placement")]
        [InlineData("20260405074352_PhoneBook")]
        [InlineData("20240814082350_Add_ProfitSum_to_aghsatMGroup")]
        public void Acc_step_touches_only_tables_the_steps_make(string id)
        {
            var tables = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);
            var unknown = new List<string>();
            using (var context = ModelTests.Create("Acc"))
            {
                var assembly = context.GetService<IMigrationsAssembly>();
                var first = assembly.CreateMigration(assembly.Migrations.Values.First(), "SqlServer");
                foreach (var table in first.DownOperations.OfType<DropTableOperation>())
                    tables[table.Name] = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (var step in assembly.Migrations.TakeWhile(m => string.CompareOrdinal(m.Key, id) <= 0))
                    foreach (var operation in UpOperations(assembly.CreateMigration(step.Value, "SqlServer")))
                    {
                        var touched = operation switch
                        {
                            CreateTableOperation o => o.ForeignKeys.Select(f => f.PrincipalTable).Where(t => t != o.Name),
                            AddForeignKeyOperation o => new[] { o.Table, o.PrincipalTable },
                            AddColumnOperation o => new[] { o.Table },
                            CreateIndexOperation o => new[] { o.Table },
                            _ => Enumerable.Empty<string>()
                        };
                        if (step.Key == id) unknown.AddRange(touched.Where(t => !tables.ContainsKey(t)));
                        Apply(tables, operation);
                    }
                Assert.True(assembly.Migrations.ContainsKey(id));
            }

            Assert.True(unknown.Count == 0, id + " touches tables no step makes: " + string.Join(", ", unknown.Distinct()));
        }

        /// <summary>
        /// A step's operations as its Up() builds them; a step that reads a SQL script from the
        /// resources (not in the tree) gives the operations built before that read.
        /// </summary>
        internal static IReadOnlyList<MigrationOperation> UpOperations(Migration migration)
        {
            var builder = new MigrationBuilder("Microsoft.EntityFrameworkCore.SqlServer");
            try
            {
                typeof(Migration).GetMethod("Up", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(migration, new object[] { builder });
            }
            catch (TargetInvocationException e) when (e.InnerException is System.Resources.MissingManifestResourceException) { }
            return builder.Operations;
        }

        private static void Apply(Dictionary<string, HashSet<string>> tables, MigrationOperation operation)
        {
            // A step that changes a table no step creates (one of the first step's) changes nothing here.
            HashSet<string> Columns(string table) => tables.TryGetValue(table, out var c) ? c : new HashSet<string>();
            switch (operation)
            {
                case CreateTableOperation o: tables[o.Name] = new HashSet<string>(o.Columns.Select(c => c.Name), StringComparer.OrdinalIgnoreCase); break;
                case AddColumnOperation o: Columns(o.Table).Add(o.Name); break;
                case DropColumnOperation o: Columns(o.Table).Remove(o.Name); break;
                case RenameColumnOperation o when Columns(o.Table).Remove(o.Name): Columns(o.Table).Add(o.NewName); break;
                case DropTableOperation o: tables.Remove(o.Name); break;
                case RenameTableOperation o when o.NewName != null && tables.TryGetValue(o.Name, out var columns):
                    tables.Remove(o.Name); tables[o.NewName] = columns; break;
            }
        }

        [Theory]
        [InlineData("20221113112437_Add_SanadStatusReport")]
        [InlineData("20240427122012_Update_Decimal")]
        public void Acc_steps_add_columns_the_model_maps(string id)
        {
            using (var context = ModelTests.Create("Acc"))
            {
                var assembly = context.GetService<IMigrationsAssembly>();
                var migration = assembly.CreateMigration(assembly.Migrations[id], "SqlServer");
                var mapped = context.Model.GetEntityTypes().Where(e => e.GetTableName() != null)
                    .SelectMany(e => e.GetProperties().Select(p => (Table: e.GetTableName(), Column: p.GetColumnName())))
                    .ToHashSet();

                var up = UpOperations(migration);
                var added = up.OfType<AddColumnOperation>().Select(o => (o.Table, Column: o.Name))
                    .Concat(up.OfType<CreateTableOperation>().SelectMany(t => t.Columns.Select(c => (t.Name, Column: c.Name))))
                    .ToList();

                Assert.NotEmpty(added);
                Assert.All(added, c => Assert.Contains(c, mapped));
                Assert.NotEmpty(migration.DownOperations);
            }
        }
    }
}
