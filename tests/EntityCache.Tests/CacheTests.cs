/*
 * Checks that a local store registers its cache under its context and is ready, and that
 * ClsCache.TransactionDestiny settles a begun transaction by commit or rollback.
 */
using System;
using System.Threading.Tasks;
using EntityCache;
using Xunit;

namespace EntityCache.Tests
{
    public class CacheTests
    {
        [Fact]
        public async Task OneContextHasOneCacheWhoseTransactionsAreSettled()
        {
            var cache = await LocalStore.OpenAsync();

            // Assert.Same requires GetCache to return this exact instance, not an equal one.
            Assert.Same(cache, ClsCache.GetCache(cache.ContextGuid));
            Assert.True(cache.Initialized);
            Assert.Equal(cache.ContextGuid, cache.BusinessAggregator.ContextGuid);

            // The first pass commits (false) and the second rolls back (true). Each pass begins
            // its own transaction under a fresh name.
            foreach (var rollBack in new[] { false, true })
            {
                var tranName = Guid.NewGuid().ToString();
                Assert.False((await cache.AccDatabaseManager.BeginTransactionAsync(tranName)).HasError);
                Assert.False((await ClsCache.TransactionDestiny(cache.ContextGuid, tranName, rollBack)).HasError);
            }
            // A context with no cache has no transaction to settle.
            Assert.True((await ClsCache.TransactionDestiny(Guid.NewGuid().ToString(), "t", false)).HasError);
        }
    }
}
