/*
 * Checks that last prices saved through the cache's LastPrice repository reach the SQLite table.
 * With the flush flag set, the row is written at once; without it, the row is written when the
 * repository is disposed. Each test opens a fresh local store and creates the LastPrice table by
 * hand on the aggregate's async connection. It then saves one price with SaveAllAsync and reads it
 * back.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Entities;
using EntityCache.Persistence;
using PacketParser.Entities.CompositeKeys;
using Xunit;

namespace EntityCache.Tests
{
    public class LastPriceFlushTests
    {
        [Fact]
        public async Task SavingLastPricesWithFlushWritesThemAtOnce()
        {
            var cache = await LocalStore.OpenAsync();
            // The local store's start creates no LastPrice table (its row has no primary key).
            await ((PersistenceAggregator)cache.CacheRepository).AsyncConnection.CreateTableAsync<LastPrice>();
            var repository = cache.CacheRepository.LastPriceRepository;
            var price = new LastPriceBusiness(cache.ContextGuid) { PrdGuid = Guid.NewGuid(), TafsilGuid = Guid.NewGuid(), Date = DateTime.Today, Price = 125000 };

            // The second argument is true, which is the flush case this test covers, so the row
            // must be readable right after the save with no Dispose.
            var saved = await repository.SaveAllAsync(new List<LastPriceBusiness> { price }, true, 0, default, "");

            Assert.False(saved.HasError, saved.GetErrorMessage());
            // The row is looked up by product and tafsil guid only; the date set on the price
            // plays no part in the read.
            var stored = await repository.GetAsync(new LastPriceCompositeKey { ProductGuid = price.PrdGuid, TafsilGuid = price.TafsilGuid }, default, "");
            Assert.Equal(125000, stored?.Price);
        }

        [Fact]
        public async Task DisposingTheRepositoryWritesBufferedLastPrices()
        {
            var cache = await LocalStore.OpenAsync();
            var connection = ((PersistenceAggregator)cache.CacheRepository).AsyncConnection;
            await connection.CreateTableAsync<LastPrice>();
            var repository = cache.CacheRepository.LastPriceRepository;
            var price = new LastPriceBusiness(cache.ContextGuid) { PrdGuid = Guid.NewGuid(), TafsilGuid = Guid.NewGuid(), Date = DateTime.Today, Price = 98000 };
            // Here the flag is false, so nothing is asserted before the repository is disposed.
            await repository.SaveAllAsync(new List<LastPriceBusiness> { price }, false, 0, default, "");

            // Dispose writes the buffered row, so the check below goes to the table directly over
            // the connection and not through the disposed repository.
            repository.Dispose();

            var stored = await connection.Table<LastPrice>().FirstOrDefaultAsync(x => x.PrdGuid == price.PrdGuid);
            Assert.Equal(98000, stored?.Price);
        }
    }
}
