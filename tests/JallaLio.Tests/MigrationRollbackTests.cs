using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Xunit;

namespace JallaLio.Tests
{
    /// <summary>
    /// A step rolled back right after it ran: its Down() drops only foreign keys and indexes that
    /// the steps up to it made (a missing one stops the rollback), and a column its Up() renamed
    /// is renamed back, not dropped with its values.
    /// </summary>
    public class MigrationRollbackTests
    {
        [Fact]
        public void Add_ShippingMark_Down_drops_existing_keys_and_renames_the_source_party_back()
        {
            const string id = "20260108090614_Add_ShippingMark";
            var made = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var missing = new List<string>();
            Migration step = null;
            using (var context = ModelTests.Create("Acc"))
            {
                var assembly = context.GetService<IMigrationsAssembly>();
                foreach (var type in assembly.Migrations.TakeWhile(m => string.CompareOrdinal(m.Key, id) <= 0))
                {
                    step = assembly.CreateMigration(type.Value, "SqlServer");
                    foreach (var operation in MigrationTests.UpOperations(step))
                        Apply(made, operation, null);
                }
            }

            foreach (var operation in step.DownOperations)
                Apply(made, operation, missing);

            var renamed = MigrationTests.UpOperations(step).OfType<RenameColumnOperation>().Select(r => (r.Table, r.NewName)).ToList();
            Assert.NotEmpty(renamed);
            Assert.True(missing.Count == 0, "Down drops what no step made: " + string.Join(", ", missing));
            Assert.DoesNotContain(step.DownOperations.OfType<DropColumnOperation>(), d => renamed.Contains((d.Table, d.Name)));
        }

        // Foreign keys and indexes by "table.name"; a drop of one not made goes to missing.
        private static void Apply(HashSet<string> made, MigrationOperation operation, List<string> missing)
        {
            void Drop(string table, string name)
            {
                if (!made.Remove(table + "." + name)) missing?.Add(table + "." + name);
            }
            switch (operation)
            {
                case CreateTableOperation o: foreach (var fk in o.ForeignKeys) made.Add(o.Name + "." + fk.Name); break;
                case AddForeignKeyOperation o: made.Add(o.Table + "." + o.Name); break;
                case CreateIndexOperation o: made.Add(o.Table + "." + o.Name); break;
                case DropForeignKeyOperation o: Drop(o.Table, o.Name); break;
                case DropIndexOperation o: Drop(o.Table, o.Name); break;
                case RenameIndexOperation o when made.Remove(o.Table + "." + o.Name): made.Add(o.Table + "." + o.NewName); break;
                case DropTableOperation o: made.RemoveWhere(n => n.StartsWith(o.Name + ".", StringComparison.OrdinalIgnoreCase)); break;
            }
        }
    }
}
