/*
 * Base contract for a disposable repository of T items paired with row type U: count and list by
 * nullable status, fetch one by guid either asynchronously or synchronously, and keep or remove
 * ranges of guids, each under a transaction name.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Core
{
    public interface ICompactRepository<T, U> : IDisposable where T : class, IHasGuid, IHasContext where U : class, IHasGuid, new()
    {
        WebContextHolder Context { get; }
        Task<int> DbCountAsync(bool? status, string tranName);
        Task<IEnumerable<T>> GetAllAsync(bool? status, string tranName);

        Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, string tranName);

        Task<ReturnedSaveFuncInfo> RemoveRangeFromEntitiesAsync(IEnumerable<Guid> items, short tryCount, string tranName);

        Task<T> GetAsync(Guid guid, string tranName);
        T Get(Guid guid, string tranName);
    }
}
