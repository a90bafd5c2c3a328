/*
 * Builds the same two context holders that the accounting program passes to Cache.GetCache and
 * wires them into the version-6 aggregator. The test then reads back, by reflection, the holder
 * that each of three repositories received. It also checks that ContextFactory turns each holder's
 * config into the expected model context, Acc or Global.
 */
using System.Collections.Generic;
using System.Reflection;
using EntityCache.Core;
using JallaLio.Model;
using JallaLio.Persistence.Aggregator;
using PacketParser.Entities;
using Xunit;

namespace JallaLio.Tests
{
    /// <summary>
    /// Cache.GetCache makes one ContextHolder per config its caller passes and hands them to the
    /// aggregator the accounting program builds; each repository must find its database there.
    /// </summary>
    public class AggregatorTests
    {
        /// <summary>
        /// Walks from the repository's own type up through its base types, reading only the fields
        /// each level declares. It returns the first ContextHolder-typed field found, most derived
        /// first. It returns null if there is none, and Assert.Same then fails.
        /// </summary>
        private static ContextHolder HolderOf(object repository)
        {
            for (var type = repository.GetType(); type != null; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.FieldType == typeof(ContextHolder))
                        return (ContextHolder)field.GetValue(repository);
            return null;
        }

        [Fact]
        public void Accounting_program_configs_reach_the_version6_repositories()
        {
            var web = new WebContextHolder();
            var holders = new List<IDatabaseManager>();
            // The configs AccountingUi's EntityCachConfigAccounting passes to Cache.GetCache.
            foreach (var config in new[] { EnCacheConfig.Accounting, EnCacheConfig.Global })
                holders.Add(new ContextHolder(config, ModelTests.ConnectionString, web));

            var aggregator = new PersistenceAggregatorAccountingVersion6(ModelTests.ConnectionString, web);
            aggregator.SetAggregator(holders);

            var sanadHolder = HolderOf(aggregator.ISanad);
            var settingHolder = HolderOf(aggregator.ILocalSetting);
            // holders[0] is the Accounting holder and holders[1] the Global one, in the order the
            // loop added them.
            Assert.Same(holders[0], sanadHolder);
            Assert.Same(holders[0], HolderOf(aggregator.ICustomer));
            Assert.Same(holders[1], settingHolder);
            // The holder's config alone decides the context type here; the same connection string
            // is passed for both.
            Assert.IsType<Acc_ModelContext>(ContextFactory.GetInstance(sanadHolder.Config, ModelTests.ConnectionString, "t", 1000, "", "", "", 0));
            Assert.IsType<Global_ModelContext>(ContextFactory.GetInstance(settingHolder.Config, ModelTests.ConnectionString, "t", 1000, "", "", "", 0));
        }
    }
}
