/*
 * Extends the compact repository contract with writes and a cached-entity lookup, for types that
 * have both a Guid and a context.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities.Interfaces;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;

namespace EntityCache.Core
{
    public interface ICompactCacheRepository<T> : ICompactRepository<T> 
        where T : class,IHasGuid,IHasContext
    { 
            /// <summary>
            /// Neither this nor the range add takes a cancellation token, unlike the removal below;
            /// both take a short tryCount.
            /// </summary>
            Task<ReturnedSaveFuncInfo> AddOrUpdateEntitiesAsync(T item, short tryCount, string tranName = null);
            Task<ReturnedSaveFuncInfo> AddRangeToEntitiesAsync(IEnumerable<T> items, short tryCount, string tranName = null);
            Task<ReturnedSaveFuncInfo> RemoveFromEntitiesAsync(Guid item, short tryCount, CancellationToken token, string tranName = null);

            Task<T> GetEntityAsync(Guid guid, bool loadFromDatabaseIfNotCached, CancellationToken token, string tranName = null);
    }
   
}
