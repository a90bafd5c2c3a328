using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core;
using JallaLio.Entities;
using JallaLio.Persistence.Aggregator;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Fendador;
using Xunit;

namespace JallaLio.Tests
{
    /// <summary>
    /// Movement and interest-record mappings the accounting program loads and saves through, and the
    /// default lists the setup wizard fills a new company with.
    /// </summary>
    public class RepositoryMendsTests
    {
        private static PersistenceAggregatorAccountingVersion6 Aggregator()
        {
            var web = new WebContextHolder();
            var holders = new List<IDatabaseManager>();
            foreach (var config in new[] { EnCacheConfig.Accounting, EnCacheConfig.Global })
                holders.Add(new ContextHolder(config, ModelTests.ConnectionString, web));
            var aggregator = new PersistenceAggregatorAccountingVersion6(ModelTests.ConnectionString, web);
            aggregator.SetAggregator(holders);
            return aggregator;
        }

        private static T Mapper<T>(object repository, string name) =>
            (T)repository.GetType().GetProperty(name).GetValue(repository);

        [Fact]
        public async Task Tafsil_movements_map_through_the_view_repository()
        {
            var aggregator = Aggregator();
            var guid = Guid.NewGuid();
            var row = new GardeshTafsil { Guid = guid, Description = "d" };

            var item = await Mapper<IItemAsyncMapper<GardeshTafsil, GardeshTafsilBusiness>>(aggregator.IGardeshTafil, "MapFromDatabase")
                .MapAsync("test", row);

            Assert.Equal(guid, item.Guid);
        }

        [Fact]
        public async Task Interest_records_keep_their_status_and_record_count()
        {
            var aggregator = Aggregator();
            var record = new RasGiriBusiness("test") { Guid = Guid.NewGuid(), Status = false };
            var saved = await Mapper<IItemAsyncMapper<RasGiriBusiness, RasGiri>>(aggregator.IRasGiri, "MapToDatabase")
                .MapAsync("test", record);
            Assert.False(saved.Status);

            saved.RecordCount = 3;
            var read = await Mapper<IItemAsyncMapper<RasGiri, RasGiriBusiness>>(aggregator.IRasGiri, "MapFromDatabase")
                .MapAsync("test", saved);
            Assert.Equal(3, read.RecordCount);
        }

        [Fact]
        public void A_second_company_gets_the_default_roles_and_wages_once()
        {
            var roles = DefaultCustomerRoles.ListDefaultData("first").Count;
            var wages = DefaultWages.ListDefaultData("first").Count;

            Assert.Equal(roles, DefaultCustomerRoles.ListDefaultData("second").Count);
            Assert.Equal(wages, DefaultWages.ListDefaultData("second").Count);
        }
    }
}
