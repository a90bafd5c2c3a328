/*
 * Forwards saves, removals and reads of items grouped under a master Guid to a wrapped persistence
 * repository, holding no cached data of its own. Save and remove check IsDisposed first, and
 * disposal marks the object and releases the wrapped repository once.
 */
namespace EntityCache.Cache
{
    using EntityCache.Core;
    using PacketParser.Caching;
    using PacketParser.BusinessLayer;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using Serilog;
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    public class MasterCacheRepository<T> : IDisposable, IPersistenceMasterRepository<T>
       where T : class,IHasContext
    {
        #region "Fields"

        /// <summary>
        /// The repository every call is forwarded to; Dispose sets it to null.
        /// </summary>
        private IPersistenceMasterRepository<T> Dbrepository;


        #endregion

        #region "Properties"

        public bool IsDisposed { get; private set; } = false;


        #endregion
        /// <summary>
        /// Only the repository is kept; nothing is cached for the master items.
        /// </summary>
        public MasterCacheRepository(IPersistenceMasterRepository<T> dbRepository, int CachingTime)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            this.Dbrepository = dbRepository;
            
        }

        public Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<T> items,
       Guid MasterGuid, short tryCount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            return Dbrepository.SaveAsync(items, MasterGuid, tryCount, token, tranName);
        }
        public virtual Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid, short trycount, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            return Dbrepository.RemoveAsync(MasterGuid, trycount, token, tranName);
        }
        public virtual void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The flag is set before the wrapped repository is disposed, so a repeated call returns at
        /// once, and an exception from the inner Dispose is logged and rethrown only on the first
        /// call.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;

                Dbrepository?.Dispose();
                Dbrepository = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Reads the items stored under the master Guid directly from the wrapped repository.
        /// </summary>
        public Task<List<T>> GetAllAsync(Guid MasterGuid, CancellationToken token, string tranName)
        {
            return Dbrepository.GetAllAsync(MasterGuid, token, tranName);
        }
    }
}
