/*
 * Base read-and-prune contract for types with a Guid and a context. It exposes the web context
 * holder, counts and lists items by an optional status, and fetches one entity by Guid either
 * synchronously or asynchronously. It also keeps or removes ranges of Guids, and it is disposable.
 */
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace EntityCache.Core
{
    public interface ICompactRepository<T> : IDisposable
        where T : class, IHasGuid,IHasContext
    {
        WebContextHolder Context { get; }

        /// <summary>
        /// status is a nullable bool, so a caller can pass true, false or null.
        /// </summary>
        Task<int> DbCountAsync(bool? status,CancellationToken token,  string tranName = null);

        Task<List<T>> GetAllAsync(bool? status, CancellationToken token, string tranName = null);
        Task<T> GetAsync(Guid guid, CancellationToken token, string tranName = null);
        T Get(Guid guid, CancellationToken token, string tranName = null);
        Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null);



        Task<ReturnedSaveFuncInfo> RemoveRangeFromEntitiesAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null);
    }

}
