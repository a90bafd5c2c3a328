using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using EntityCache;
using EntityCache.Core;
using EntityCache.Persistence;
using PacketParser.Entities;

namespace AccountingUi.Tests
{
    /// <summary>
    /// The year's cache as the login leaves it, over EntityCache's own store (a fresh SQLite file) instead of
    /// SQL Server, which does not run here.
    /// </summary>
    internal static class LocalStore
    {
        public static async Task<ClsCache> OpenAsync()
        {
            var contextGuid = Guid.NewGuid().ToString();
            var dir = Path.Combine(Path.GetTempPath(), "AccountingUi.Tests", contextGuid);
            Directory.CreateDirectory(dir);
            var aggregate = new PersistenceAggregator(Path.Combine(dir, "cache.db3"), WebContextHolder.GetWebContextHolder(contextGuid));
            var managers = new List<IDatabaseManager>
            {
                new DatabaseManager(EnCacheConfig.Accounting, aggregate.AsyncConnection),
                new DatabaseManager(EnCacheConfig.Global, aggregate.AsyncConnection),
            };
            return await ClsCache.GetCacheAsync(new StringBuilder(), Path.Combine(dir, "images"), 60, ENSource.Accounting, null,
                aggregate, managers, null, null);
        }
    }
}
