/*
 * Builds a version-6 aggregator over one context holder each for Accounting, Global and Advertise.
 * Five advertising repositories each take an item whose Status is false. Each item is saved to a
 * row and loaded back from it, and Status must be false on both sides. The generic helper does
 * every round trip through the repository's own MapToDatabase and MapFromDatabase mappers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Business.Advertise;
using EntityCache.Core;
using JallaLio.Entities.Advertise;
using JallaLio.Persistence;
using JallaLio.Persistence.Aggregator;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Xunit;
using AdvertiseRow = JallaLio.Entities.Advertise.Advertise;

namespace JallaLio.Tests
{
    /// <summary>
    /// The advertising repositories the aggregator builds save a business object through
    /// MapToDatabase and load it back through MapFromDatabase; their tables keep a Status column,
    /// so an inactive item must stay inactive both ways.
    /// </summary>
    public class AdvertiseStatusTests
    {
        private const string Ctx = "advertise-status";

        /// <summary>
        /// TB is the business type and TE the row type. The status selectors let one helper read
        /// Status from types that share no status interface.
        /// </summary>
        private static async Task AssertInactiveKept<TB, TE>(object repository, TB item, Func<TE, bool> rowStatus, Func<TB, bool> status)
            where TB : class, IHasJustGuid, IHasContext
            where TE : class, IHasJustGuid, new()
        {
            // The cast throws if the repository is not exactly this generic repository type.
            var repo = (PersistenceRepository<TB, TE>)repository;
            var row = await repo.MapToDatabase.MapAsync(Ctx, item);
            // Each message names the type that kept the wrong value, so the row side and the
            // loaded side can be told apart.
            Assert.False(rowStatus(row), typeof(TE).Name + " row");
            var loaded = await repo.MapFromDatabase.MapAsync(Ctx, row);
            Assert.False(status(loaded), typeof(TB).Name + " loaded");
        }

        [Fact]
        public async Task Inactive_status_survives_save_and_load_mapping()
        {
            var web = new WebContextHolder();
            var holders = new List<IDatabaseManager>();
            // The Advertise config is added beside the Accounting and Global ones that the
            // accounting program passes, one holder each.
            foreach (var config in new[] { EnCacheConfig.Accounting, EnCacheConfig.Global, EnCacheConfig.Advertise })
                holders.Add(new ContextHolder(config, ModelTests.ConnectionString, web));
            var aggregator = new PersistenceAggregatorAccountingVersion6(ModelTests.ConnectionString, web);
            // SetAggregator runs before any repository property is read below.
            aggregator.SetAggregator(holders);

            // Status is set false in every item, so the test fails if either mapping turns it
            // true.
            await AssertInactiveKept<AdvCategoryBusiness, AdvCategory>(aggregator.IAdvCategoryRepository,
                new AdvCategoryBusiness(Ctx) { Guid = Guid.NewGuid(), Name = "Cars", Status = false }, r => r.Status, b => b.Status);
            await AssertInactiveKept<RegionBusiness, Region>(aggregator.IRegion,
                new RegionBusiness(Ctx) { Guid = Guid.NewGuid(), CityGuid = Guid.NewGuid(), Status = false }, r => r.Status, b => b.Status);
            await AssertInactiveKept<TitleBlackListBusiness, TitleBlackList>(aggregator.ITitleBlackList,
                new TitleBlackListBusiness(Ctx) { Guid = Guid.NewGuid(), Words = "spam", Status = false }, r => r.Status, b => b.Status);
            await AssertInactiveKept<AdvertiseBusiness, AdvertiseRow>(aggregator.AdvertiseRepository,
                new AdvertiseBusiness(Ctx) { Guid = Guid.NewGuid(), Name = "Flat", Status = false }, r => r.Status, b => b.Status);
            await AssertInactiveKept<DepartmentCategoryBusiness, DepartmentCategory>(aggregator.IDepartmentCategory,
                new DepartmentCategoryBusiness(Ctx) { Guid = Guid.NewGuid(), DepartmentGuid = Guid.NewGuid(), Status = false }, r => r.Status, b => b.Status);
        }
    }
}
