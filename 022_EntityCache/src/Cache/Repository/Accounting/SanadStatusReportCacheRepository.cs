/*
 * Fronts a sanad status report database repository with a Guid-keyed TimingCache. Lookups by int
 * id, filtered listings, next-id, error-time and force-update queries all go straight to the
 * database. Disposal clears the repository reference, so none of those pass-through methods can be
 * used afterwards.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Report;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Cache.Repository.Accounting
{
    public class SanadStatusReportCacheRepository : SyncCacheRepository<SanadStatusReportBusiness>, ISanadStatusReportRepository
    {
        #region ---------------------------------------------------------------------- variable,Property & Constructor

        public override IItemAsyncMapper<SanadStatusReportBusiness, SanadStatusReportBusiness> Mapper => SanadStatusReportMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        private ISanadStatusReportRepository _dbRepository;

        protected override TimingCache<Guid, SanadStatusReportBusiness> TimingCache { get; set; }

        public SanadStatusReportCacheRepository(ISanadStatusReportRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, SanadStatusReportBusiness>(ContextGuid, Mapper, CachingTime);
        }
        #endregion

        #region ---------------------------------------------------------------------- Method

        /// <summary>
        /// Looks up by int id, which the Guid-keyed TimingCache cannot serve, so every call reaches
        /// the database.
        /// </summary>
        public Task<SanadStatusReportBusiness> GetAsync(int id,  CancellationToken token, string tranName)
        {
            return _dbRepository.GetAsync(id, token, tranName);
        }

        /// <summary>
        /// Both filters are nullable, and what a null asType or status means is decided by the
        /// database repository.
        /// </summary>
        public Task<IEnumerable<SanadStatusReportBusiness>> GetAllAsync(Document? asType, bool? status, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllAsync(asType, status, token, tranName);
        }

        /// <summary>
        /// Read from the database on each call, not derived from cached records.
        /// </summary>
        public Task<int> GetNextIdAsync(CancellationToken token, string tranName)
        {
            return _dbRepository.GetNextIdAsync(token, tranName);
        }

        public override void Dispose()
        {
            try
            {
                // A repeated call returns without touching the base again.
                if (IsDisposed)
                    return;

                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception exp)
            {
                // Unlike the sibling repositories, a failure here is logged and not rethrown, so
                // Dispose does not surface exceptions to its caller.
                Log.Error(exp, "");
            }
        }

        public Task<IEnumerable<SanadStatusReportErrorTimeModel>> GetAllErrorTimeAsync(CancellationToken token, string tranName)
        {
            return _dbRepository.GetAllErrorTimeAsync(token, tranName);
        }

        /// <summary>
        /// Returns a single int taken from the database, not computed from the cached records.
        /// </summary>
        public Task<int> GetMinErrorTimeAsync(CancellationToken token, string tranName)
        {
            return _dbRepository.GetMinErrorTimeAsync(token, tranName);
        }

        /// <summary>
        /// dateMoasser is passed through as given. The result type comes from the Sanad models
        /// namespace rather than the report business type, so it is not cached.
        /// </summary>
        public Task<IEnumerable<PacketParser.BusinessLayer.Models.Sanad.SanadStatusReportForceUpdateModel>> GetAllForceUpdateAsync(DateTime dateMoasser, CancellationToken token, string tranName) =>
            _dbRepository.GetAllForceUpdateAsync(dateMoasser, token, tranName);
        #endregion
    }
}
