/*
 * Disposable repository contract for detail entities identified by Guid, with editable delivery.
 * It counts, fetches, saves one or many items, removes one, keeps or deletes Guid ranges, records
 * a server save response, and lists Guids not yet sent.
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
    public interface IDetailRepository<T> : IEditableDelivery, IDisposable where T : class, IHasGuid
    {
        WebContextHolder Context { get; }
        Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName = null);
        Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName = null);
        Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null);
        Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null);
        Task<T> GetAsync(Guid guid, CancellationToken token, string tranName = null);
        T Get(Guid guid, CancellationToken token, string tranName = null);
        /// <summary>
        /// Every write here takes a short tryCount and reports its outcome as ReturnedSaveFuncInfo.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount, CancellationToken token, string tranName = null);
        Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount, CancellationToken token, string tranName = null);
        /// <summary>
        /// Here the token comes before tryCount, the reverse of the order used by the other writes.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName = null);
        /// <summary>
        /// Returns only Guids, not full entities, unlike the matching call on the entity
        /// repository.
        /// </summary>
        Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName = null);
    }
    
}
