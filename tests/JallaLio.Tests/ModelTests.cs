using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace JallaLio.Tests
{
    /// <summary>
    /// Each context's model is built from its OnModelCreating as EF does on first use; a SQL Server
    /// connection string is enough, no server is asked.
    /// </summary>
    public class ModelTests
    {
        internal const string ConnectionString =
            "Data Source=127.0.0.1,1;Initial Catalog=JallaLioTests;User ID=sa;Password=unused;Connect Timeout=1";

        public static IEnumerable<object[]> Contexts()
        {
            yield return new object[] { "Acc" };
            yield return new object[] { "Global" };
            yield return new object[] { "Adv" };
            yield return new object[] { "Att" };
            yield return new object[] { "Dpt" };
            yield return new object[] { "Ralvibex" };
        }

        internal static BaseModelContext Create(string name)
        {
            switch (name)
            {
                case "Acc": return new Acc_ModelContext(ConnectionString, "test", 60000, "test");
                case "Global": return new Global_ModelContext(ConnectionString, "test", "test");
                case "Adv": return new Adv_ModelContext(ConnectionString, "test", "test");
                case "Att": return new Att_ModelContext(ConnectionString, "test", "test");
                case "Dpt": return new Dpt_ModelContext(ConnectionString, "test", "test");
                case "Ralvibex": return new Ralvibex_ModelContext(ConnectionString, "test", "test");
                default: throw new ArgumentOutOfRangeException(nameof(name));
            }
        }

        [Theory]
        [MemberData(nameof(Contexts))]
        public void Model_builds_with_every_DbSet_mapped_to_a_table(string name)
        {
            using (var context = Create(name))
            {
                var model = context.Model;
                Assert.Equal("Microsoft.EntityFrameworkCore.SqlServer", context.Database.ProviderName);

                // Reaching here means EF's validation passed (every type keyed or configured keyless).
                // OnModelCreating logs and swallows its own exceptions, so a failed step would leave
                // entity types out: every DbSet the context declares must be in the model, on a table.
                var sets = context.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .Where(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>))
                    .Select(p => p.PropertyType.GetGenericArguments()[0])
                    .Distinct()
                    .ToList();
                // Ralvibex_ModelContext keeps only a migration history of its own and maps no set.
                if (name != "Ralvibex") Assert.NotEmpty(sets);
                foreach (var clr in sets)
                {
                    var entityType = model.FindEntityType(clr);
                    Assert.True(entityType != null, $"{name}: {clr.FullName} is not in the model");
                    Assert.False(string.IsNullOrEmpty(entityType.GetTableName()), $"{name}: {clr.FullName} has no table");
                }
            }
        }

        [Fact]
        public void Acc_model_holds_the_relations_its_configuration_steps_add()
        {
            using (var context = Create("Acc"))
            {
                var order = context.Model.FindEntityType(typeof(JallaLio.Entities.Order));
                Assert.NotNull(order);
                Assert.Equal("Acc_Order", order.GetTableName());
                // A step near the start (order lines) and one near the end (receipts, reservations)
                // of the main OnModelCreating both took effect.
                Assert.NotNull(order.FindNavigation(nameof(JallaLio.Entities.Order.OrderDetailItem)));
                Assert.NotNull(order.FindNavigation(nameof(JallaLio.Entities.Order.Reservation)));
                var detail = context.Model.FindEntityType(typeof(JallaLio.Entities.Details.OrderDetail));
                var fk = detail.GetForeignKeys().Single(f => f.PrincipalEntityType == order);
                Assert.Equal(DeleteBehavior.NoAction, fk.DeleteBehavior);
                // The last step called (ViewChequeSh) ran too: no earlier step threw and cut the
                // sequence short.
                var viewCheckSh = context.Model.FindEntityType(typeof(JallaLio.Entities.Accounting.ViewCheckSh));
                Assert.Contains(viewCheckSh.GetIndexes(), i => i.GetFilter() == "[ServerStatus] IN (0,3)");
            }
        }
    }
}
