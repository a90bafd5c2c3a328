/*
 * Disposable contract for items stored under a master Guid: items are saved as a set for one
 * master, removed by master, and read back by master.
 */
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Settings.Accounting;

namespace EntityCache.Core
{
    public interface IPersistenceMasterRepository<T> : IDisposable where T : class, IHasContext
    {
        /// <summary>
        /// Takes the whole set for the master in one call, with a short tryCount.
        /// </summary>
        Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<T> items, Guid MasterGuid, short tryCount, CancellationToken token, string tranName = null);
        Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid, short tryCount, CancellationToken token, string tranName = null);

        Task<List<T>> GetAllAsync(Guid MasterGuid, CancellationToken token, string tranName = null);
    }

}
