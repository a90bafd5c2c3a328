using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EntityCache.Core
{
    /// <summary>
    /// Readies a host's repository aggregate for a cache: it takes the database managers, the
    /// caching time and the context, and marks the aggregate initialized.
    /// </summary>
    public static class AggregatorManager
    {
        public static AggregateSqlRepository Initialize(AggregateSqlRepository aggregatedRepository, IEnumerable<IDatabaseManager> databaseManagers, int cachingTimeSeconds, WebContextHolder context)
        {
            if (aggregatedRepository == null)
                throw new ArgumentNullException(nameof(aggregatedRepository));
            if (context != null && aggregatedRepository.Context?.Guid != context.Guid)
                throw new ArgumentException("the aggregate belongs to another context", nameof(context));
            aggregatedRepository.DatabaseManager = databaseManagers?.Where(p => p != null).ToList() ?? new List<IDatabaseManager>();
            aggregatedRepository.CachingTimeSeconds = cachingTimeSeconds;
            aggregatedRepository.Initialized = true;
            return aggregatedRepository;
        }
    }
}
