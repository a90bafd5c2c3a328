/*
 * Base contract for repositories whose type needs only a context, not a Guid: it counts by
 * optional status, saves one or many items with a retry count, and returns all items without
 * taking a status filter.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace EntityCache.Core
{
    public interface INoGuidRepository<T> : IDisposable
        where T : class, IHasContext
    {
        WebContextHolder Context { get; }
        Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName = null);

        Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount, CancellationToken token, string tranName = null);
        Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount, CancellationToken token, string tranName = null);
        /// <summary>
        /// IRepository adds a second GetAllAsync overload that takes a status.
        /// </summary>
        Task<IEnumerable<T>> GetAllAsync(CancellationToken token, string tranName = null);
    }
}
