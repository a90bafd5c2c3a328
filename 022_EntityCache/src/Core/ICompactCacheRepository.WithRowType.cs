/*
 * Extends the compact repository contract with entity-level writes keyed by Guid: add or update
 * one item, add a range, remove one or many, keep only listed guids, and fetch one entity. Each
 * write takes tryCount and a transaction name and reports through ReturnedSaveFuncInfo.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Core
{
    public interface ICompactCacheRepository<T, U> : ICompactRepository<T, U> where T : class, IHasGuid, IHasContext where U : class, IHasGuid, new()
    {
        /// <summary>
        /// T must carry a guid and a context and U a guid with a parameterless constructor, as
        /// inherited from ICompactRepository.
        /// </summary>
        Task<ReturnedSaveFuncInfo> AddOrUpdateEntitiesAsync(T item, short tryCount, string tranName);
        Task<ReturnedSaveFuncInfo> AddRangeToEntitiesAsync(IEnumerable<T> items, short tryCount, string tranName);
        Task<ReturnedSaveFuncInfo> RemoveFromEntitiesAsync(Guid item, short tryCount, string tranName);
        Task<ReturnedSaveFuncInfo> RemoveRangeFromEntitiesAsync(IEnumerable<Guid> items, short tryCount, string tranName);
        Task<T> GetEntityAsync(Guid guid, string tranName);
        /// <summary>
        /// If itemGuid is not in items have not been removed otherwise they will be removed
        /// </summary>
        /// <param name="items"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, string tranName);
    }
}
