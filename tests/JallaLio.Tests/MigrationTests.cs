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

        [Theory]
        [InlineData("20221113112437_Add_SanadStatusReport")]
        public void Acc_steps_written_from_the_model_add_columns_the_model_maps(string id)
        {
            using (var context = ModelTests.Create("Acc"))
            {
                var assembly = context.GetService<IMigrationsAssembly>();
                var migration = assembly.CreateMigration(assembly.Migrations[id], "SqlServer");
                var mapped = context.Model.GetEntityTypes().Where(e => e.GetTableName() != null)
                    .SelectMany(e => e.GetProperties().Select(p => (Table: e.GetTableName(), Column: p.GetColumnName())))
                    .ToHashSet();

                var added = migration.UpOperations.OfType<AddColumnOperation>().Select(o => (o.Table, Column: o.Name))
                    .Concat(migration.UpOperations.OfType<CreateTableOperation>().SelectMany(t => t.Columns.Select(c => (t.Name, Column: c.Name))))
                    .ToList();

                Assert.NotEmpty(added);
                Assert.All(added, c => Assert.Contains(c, mapped));
                Assert.NotEmpty(migration.DownOperations);
            }
        }
    }
}
