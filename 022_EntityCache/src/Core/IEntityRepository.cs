/*
 * Disposable repository contract that pairs an entity type T with a report type K. It counts
 * entities, fetches T or its K report by Guid, saves and removes T, and records server save
 * responses. It also lists unsent entities, manages cached copies and sets SanadNo.
 */
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace EntityCache.Core
{
    public interface IEntityRepository<T,K> : IEditableDelivery, IDisposable where T : class, IEntityCache, IHasContext
    {
        
        Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName = null);

        Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName = null);

        Task<T> GetAsync(Guid guid, CancellationToken token, string tranName = null);
        /// <summary>
        /// Takes the same Guid as GetAsync but returns the report type K, which the constraints
        /// leave unrestricted.
        /// </summary>
        Task<K> GetReportAsync(Guid guid, CancellationToken token, string tranName = null);

        Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount, CancellationToken token, string tranName = null);
        Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName = null);

        /// <summary>
        /// Returns full T entities, whereas the detail repository returns only Guids.
        /// </summary>
        Task<List<T>> GetAllNotSentAsync(CancellationToken token, string tranName = null);
        
        /// <summary>
        /// Add2CacheAsync and the two Clear methods return a plain Task with no save result.
        /// </summary>
        Task Add2CacheAsync(T item, CancellationToken token, string tranName = null);
        
        Task ClearCachedItemAsync(Guid guid, CancellationToken token, string tranName = null);

        Task ClearCachedAsync(CancellationToken token, string tranName = null);

        WebContextHolder Context { get; }

        Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName = null);
    }
    
}
