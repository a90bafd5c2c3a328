/*
 * Caches sanad status report updates by Guid on top of the synchronising cache base. It adds
 * nothing beyond the mapper, the status and modified flags and the TimingCache. Disposal drops the
 * database repository reference and then disposes the base, logging and rethrowing any failure.
 */
using System;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Cache.Repository.Accounting
{
    public class SanadStatusReportUpdatesCacheRepository : SyncCacheRepository<SanadStatusReportUpdatesBusiness>, ISanadStatusReportUpdatesRepository
    {
        #region ---------------------------------------------------------------------- variable,Property & Constructor
        public override IItemAsyncMapper<SanadStatusReportUpdatesBusiness, SanadStatusReportUpdatesBusiness> Mapper => SanadStatusReportUpdatesMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        private ISanadStatusReportUpdatesRepository _dbRepository;

        protected override TimingCache<Guid, SanadStatusReportUpdatesBusiness> TimingCache { get; set; }

        /// <summary>
        /// cachingEnable defaults to true and is passed to the base along with the repository and
        /// caching time. The TimingCache is then created from the base's ContextGuid and
        /// CachingTime.
        /// </summary>
        public SanadStatusReportUpdatesCacheRepository(ISanadStatusReportUpdatesRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, SanadStatusReportUpdatesBusiness>(ContextGuid, Mapper, CachingTime);
        }


        public override void Dispose()
        {
            try
            {
                // Already-disposed instances return at once.
                if (IsDisposed)
                    return;
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        #endregion
    }
}
