/*
 * Wraps an IReceptionHavaleRepository for the cache layer. The base receives the database
 * repository and caching time, and the duplicate-tracking-number check is forwarded straight to
 * the stored repository. This class keeps no disposal flag of its own and relies on the base
 * IsDisposed.
 */
using EntityCache.Business;
using EntityCache.Core.Repository.Accounting.Details;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Details
{
    public class ReceptionHavaleCacheRepository : MasterCacheRepository<ReceptionHavaleBusiness>, IReceptionHavaleRepository
    {
        /// <summary>
        /// This is the same object passed to the base. Dispose clears it.
        /// </summary>
        IReceptionHavaleRepository DbRepository;

        public ReceptionHavaleCacheRepository(IReceptionHavaleRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            this.DbRepository = dbRepository;
        }

        public Task<bool> IsPeygiriNumberTekrariAsync(string number, Guid guid, Guid bankGuid, CancellationToken token, string tranName)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return this.DbRepository.IsPeygiriNumberTekrariAsync(number, guid, bankGuid, token, tranName);
        }
        public override void Dispose()
        {
            try
            {
                // Only the base flag guards re-entry, so a repeat call returns early only once
                // base.Dispose has marked the object.
                if (this.IsDisposed)
                {
                    return;
                }
                this.DbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, String.Empty);
                throw;
            }
        }
    }
}
