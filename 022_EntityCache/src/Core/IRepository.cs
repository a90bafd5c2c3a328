/*
 * Extends the no-Guid repository for types that carry a Guid. It adds keep and delete by Guid
 * range, removal and lookup of one item, a lookup named for the database, and a list filtered by
 * optional status.
 */
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;
using PacketParser.Entities.Interfaces;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace EntityCache.Core
{
    public interface IRepository<T> : INoGuidRepository<T> where T : class, IHasJustGuid,IHasContext
    {
        #region Database sync methods

        Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount,CancellationToken token, string tranName = null);
        Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items,  short tryCount,CancellationToken token, string tranName = null);
        #endregion

        Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName = null);
        Task<T> GetAsync(Guid guid, CancellationToken token, string tranName = null);
        /// <summary>
        /// Synchronous twin of GetAsync, with the same arguments including the token.
        /// </summary>
        T Get(Guid guid, CancellationToken token, string tranName = null);
        Task<T> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName = null);
        /// <summary>
        /// Overloads the inherited GetAllAsync(token, tranName) by adding a leading nullable
        /// status.
        /// </summary>
        Task<IEnumerable<T>> GetAllAsync(bool? status, CancellationToken token, string tranName = null);
    }
}
