/*
 * Caches AghsatShBusiness items through SyncCacheRepository, while each IAghsatShRepository query
 * is passed straight to the database repository held in dbRepository. Those methods return the
 * inner task as is, so their results neither read nor fill the TimingCache built in the
 * constructor. Dispose clears dbRepository before disposing the base, so the forwarding methods
 * have to be called before Dispose.
 */
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Core.Repository.Accounting.Aghsat;
using EntityCache.Mapping.BusinessMappers.Accounting.Aghsat;
using PacketParser.BusinessLayer.Models;
using PacketParser.Caching;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Filters.Khazane;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.Aghsat
{
    public class AghsatShCacheRepository :
        SyncCacheRepository<AghsatShBusiness>,
        IAghsatShRepository,
         IDisposable
    {
        #region Privates

        private IAghsatShRepository dbRepository; 
        #endregion

        #region Properties

        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }

        /// <summary>
        /// Returns the shared AghsatShMapper instance and reads no instance state, which is why the
        /// constructor can pass it to TimingCache.
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<AghsatShBusiness, AghsatShBusiness> Mapper => AghsatShMapper.Instance;


        protected override TimingCache<Guid, AghsatShBusiness> TimingCache { get; set; }

        #endregion

        #region Ctor

        public AghsatShCacheRepository(
            IAghsatShRepository dbRepository,
            int CachingTime)
            : base(dbRepository, CachingTime, true)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            this.dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, AghsatShBusiness>(ContextGuid, Mapper, CachingTime);
        } 

        #endregion

        #region IAghsatShRepository

        public Task<int> NextId2Async(CancellationToken token, string tranName)
        {
            return dbRepository.NextId2Async(token, tranName);
            
        }

        public Task<IEnumerable<AghsatShBusiness>> GetAllAsync(AghsatShFilter filter, CancellationToken token, string tranName)
        {

            // The filter goes to the database repository unchanged, and the cached items are not
            // used to answer it.
            return dbRepository.GetAllAsync(filter, token, tranName);
        }

        public Task<AghsatShBusiness> GetAsync(int id2, CancellationToken token, string tranName)
        {
            return dbRepository.GetAsync(id2, token, tranName);
        }
        #endregion
        #region IDisposable Support

        public bool IsDisposed { get; private set; }


        public override void Dispose()
        {
            try
            {
                // The flag is set before dbRepository is cleared, so a repeated Dispose returns
                // here instead of disposing the base twice.
                if (IsDisposed) return;
                IsDisposed = true;
                dbRepository = null;
                base.Dispose();
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                throw;
            }
        }
        #endregion

        public Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter, CancellationToken token, string tranName)
        {
            return dbRepository.GetAllReportAsync(filter, token, tranName);
        }

        /// <summary>
        /// Both dates are nullable and are forwarded as given, so handling of an open-ended range
        /// is left to the database repository.
        /// </summary>
        public Task<List<AghsatSHSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName)
        {
            return dbRepository.GetSummaryAsync(date1, date2, token, tranName);
        }
    }
}
