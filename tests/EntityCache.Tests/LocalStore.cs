using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using EntityCache;
using EntityCache.Core;
using EntityCache.Persistence;
using PacketParser.Entities;

namespace EntityCache.Tests
{
    /// <summary>
    /// Opens a cache the way a host does: one aggregate over a fresh SQLite file, one
    /// DatabaseManager per config over its connection, both handed to ClsCache.GetCacheAsync.
    /// </summary>
    internal static class LocalStore
    {
        public static async Task<ClsCache> OpenAsync(string contextGuid = null)
        {
            contextGuid ??= Guid.NewGuid().ToString();
            var dir = Path.Combine(Path.GetTempPath(), "EntityCache.Tests", contextGuid);
            Directory.CreateDirectory(dir);
            var aggregate = new PersistenceAggregator(Path.Combine(dir, "cache.db3"), WebContextHolder.GetWebContextHolder(contextGuid));
            var managers = new List<IDatabaseManager>
            {
                new DatabaseManager(EnCacheConfig.Accounting, aggregate.AsyncConnection),
                new DatabaseManager(EnCacheConfig.Global, aggregate.AsyncConnection),
            };
            return await ClsCache.GetCacheAsync(new StringBuilder(), Path.Combine(dir, "images"), 60, ENSource.Test, null,
                aggregate, managers, null, null);
        }
    }
}
