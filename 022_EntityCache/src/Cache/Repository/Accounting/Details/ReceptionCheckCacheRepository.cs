/*
 * Gives the cache layer an IReceptionCheckRepository by handing the database repository and
 * caching time to MasterCacheRepository. The same repository is kept in a field, and the
 * check-number, listing, report and lookup queries are delegated to it. Each query returns the
 * database task as is. Disposal is tracked both here and in the base.
 */
using EntityCache.Business;
using EntityCache.Core.Repository.Accounting.Details;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Details
{
    public class ReceptionCheckCacheRepository :
        MasterCacheRepository<ReceptionCheckBusiness>,
        IReceptionCheckRepository,
        IDisposable
    {
        #region Privates
        /// <summary>
        /// This field holds the same instance the base receives. It becomes null once Dispose runs.
        /// </summary>
        IReceptionCheckRepository DbRepository;
        private bool _isDisposed = false;
        /// <summary>
        /// This property has no new modifier but still hides the base member, so calls made through
        /// the base type read only base.IsDisposed.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed; 
        #endregion

        #region Ctor
        public ReceptionCheckCacheRepository(
            IReceptionCheckRepository dbRepository,
            int CachingTime) : base(dbRepository, CachingTime)
        {
            // A freshly built instance normally passes this check, because _isDisposed starts
            // false.
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            DbRepository = dbRepository;
        }
        #endregion

        #region Methods
        public Task<string> NextPoshtNomreAsync(int checkCount, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return DbRepository.NextPoshtNomreAsync(checkCount, token, tranName);
        }

        public Task<IEnumerable<ReceptionCheckReportBusiness>> GetAllAsync(ReceptionChequeFilter filter, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return DbRepository.GetAllAsync(filter, token, tranName);
        }

        public Task<ReceptionCheckBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            return DbRepository.GetAsync(guid, token, tranName);
        }
        #endregion

        #region IDisposable Support

        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                // Marking the object first makes Dispose idempotent: a repeat call stops at the
                // check above, even when base.Dispose threw the first time.
                _isDisposed = true;
                DbRepository = null;
                base.Dispose();
            }
            catch (Exception exp)
            {
                // The exception is logged with an empty message template and then rethrown
                // unchanged.
                Log.Error(exp, "");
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
        #endregion
    }
}
