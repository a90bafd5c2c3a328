using System;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using JallaLio.Entities.Accounting;
using JallaLio.Persistence.Repositories.Accounting;
using PacketParser.Entities;
using Xunit;

namespace JallaLio.Tests
{
    /// <summary>
    /// The product technical repository the aggregator builds maps each save to an Acc_PrdTechnical
    /// row and each loaded row back; its GetAllAsync filters on the row's Status.
    /// </summary>
    public class PrdTechnicalMappingTests
    {
        [Fact]
        public async Task A_disabled_entry_stays_disabled_through_save_and_load()
        {
            var contextGuid = Guid.NewGuid().ToString();
            using var repository = new PrdTechnicalPersistanceRepository(
                new ContextHolder(EnCacheConfig.Accounting, ModelTests.ConnectionString, new WebContextHolder()));

            var row = await repository.MapToDatabase.MapAsync(contextGuid,
                new PrdTechnicalBusiness(contextGuid) { Guid = Guid.NewGuid(), ProductGuid = Guid.NewGuid(), Code = "1", Name = "Bolt", Status = false });
            Assert.False(row.Status);

            var loaded = await repository.MapFromDatabase.MapAsync(contextGuid,
                new PrdTechnical { Guid = Guid.NewGuid(), ProductGuid = Guid.NewGuid(), Code = "1", Name = "Bolt", Status = false });
            Assert.False(loaded.Status);
        }
    }
}
