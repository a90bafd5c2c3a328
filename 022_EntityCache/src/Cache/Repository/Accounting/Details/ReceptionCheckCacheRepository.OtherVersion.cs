/*
 * Adapts an IReceptionCheckRepository for the cache layer. The database repository and caching
 * time go to MasterCacheRepository, and the same instance is kept so that the reception-check
 * queries declared here can be forwarded to it. None of these queries reads from a cache in this
 * class. Each one hands back the database repository's task unchanged. Disposal state combines a
 * local flag with the base flag, and Dispose clears the forwarding reference, so any call after it
 * has nothing to forward to.
 */
using EntityCache.Core;
using EntityCache.Business;
using EntityCache.Core.Repository.Accounting.Details;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.BusinessLayer.Models;

namespace EntityCache.Cache.Repository.Accounting.Details
{
    public class ReceptionCheckCacheRepository : MasterCacheRepository<ReceptionCheckBusiness>, IReceptionCheckRepository
    {
        /// <summary>
        /// This is the same object passed to the base constructor. Dispose sets it to null.
        /// </summary>
        IReceptionCheckRepository DbRepository;
        private bool _isDisposed;
        /// <summary>
        /// The new modifier hides the base property, so a caller holding this object as
        /// MasterCacheRepository sees only the base flag. Here, either flag counts as disposed.
        /// </summary>
        public new bool IsDisposed { get { return base.IsDisposed || _isDisposed; } }

        public ReceptionCheckCacheRepository(IReceptionCheckRepository dbRepository, int CachingTime) : base(dbRepository, CachingTime)
        {
            // _isDisposed is still false at this point, so only state set by the base constructor
            // can make this throw.
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            this.DbRepository = dbRepository;
        }

        public Task<string> NextPoshtNomreAsync(int checkCount, CancellationToken token, string tranName)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return DbRepository.NextPoshtNomreAsync(checkCount, token, tranName);
        }

        public Task<IEnumerable<ReceptionCheckReportBusiness>> GetAllAsync(ReceptionChequeFilter filter, CancellationToken token, string tranName)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return DbRepository.GetAllAsync(filter, token, tranName);
        }

        public Task<ReceptionCheckBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            return DbRepository.GetAsync(guid, token, tranName);
        }

        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }
                // The flag is set before base.Dispose, so a second call returns early even if the
                // base throws on the first.
                _isDisposed = true;
                this.DbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, String.Empty);
                // A bare throw rethrows with the original stack trace after Serilog has recorded
                // the exception.
                throw;
            }
        }

        public Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter, CancellationToken token, string tranName)
        {
            return DbRepository.GetAllReportAsync(filter, token, tranName);
        }

        public Task<ReceptionCheckBusiness> GetAsync(string number, CancellationToken token, ENUMCheck? status, string tranName)
        {
            return DbRepository.GetAsync(number, token, status, tranName);
        }
    }
}
