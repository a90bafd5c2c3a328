/*
 * Tests the mappers behind the tafsil movement and interest-record repositories, using the
 * aggregator and reflection helper from RepositoryMappingTests. It also checks that the default
 * customer roles and wages lists come out the same size for two different company names.
 */
using System;
using System.Threading.Tasks;
using EntityCache.Business;
using JallaLio.Entities;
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
        [Fact]
        public async Task Tafsil_movements_map_through_the_view_repository()
        {
            var aggregator = RepositoryMappingTests.Aggregator();
            var guid = Guid.NewGuid();
            var row = new GardeshTafsil { Guid = guid, Description = "d" };

            // Only MapFromDatabase is tried here: a row carrying a known Guid must load into a
            // business item with that same Guid.
            var item = await RepositoryMappingTests.Mapper<IItemAsyncMapper<GardeshTafsil, GardeshTafsilBusiness>>(aggregator.IGardeshTafil, "MapFromDatabase")
                .MapAsync("test", row);

            Assert.Equal(guid, item.Guid);
        }

        [Fact]
        public async Task Interest_records_keep_their_status_and_record_count()
        {
            var aggregator = RepositoryMappingTests.Aggregator();
            var record = new RasGiriBusiness("test") { Guid = Guid.NewGuid(), Status = false };
            var saved = await RepositoryMappingTests.Mapper<IItemAsyncMapper<RasGiriBusiness, RasGiri>>(aggregator.IRasGiri, "MapToDatabase")
                .MapAsync("test", record);
            Assert.False(saved.Status);

            // RecordCount is set on the mapped row, not on the business object, so a read-back
            // value of 3 can only come from MapFromDatabase.
            saved.RecordCount = 3;
            var read = await RepositoryMappingTests.Mapper<IItemAsyncMapper<RasGiri, RasGiriBusiness>>(aggregator.IRasGiri, "MapFromDatabase")
                .MapAsync("test", saved);
            Assert.Equal(3, read.RecordCount);
        }

        [Fact]
        public void A_second_company_gets_the_default_roles_and_wages_once()
        {
            var roles = DefaultCustomerRoles.ListDefaultData("first").Count;
            var wages = DefaultWages.ListDefaultData("first").Count;

            // The counts taken for "first" must equal the counts for "second", so each new company
            // gets the same number of defaults as the first one.
            Assert.Equal(roles, DefaultCustomerRoles.ListDefaultData("second").Count);
            Assert.Equal(wages, DefaultWages.ListDefaultData("second").Count);
        }
    }
}
