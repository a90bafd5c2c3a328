/*
 * Cache repository for TTMSBusiness on CacheRepository. Its one report query goes directly to the
 * wrapped ITTMSRepository and does not use the TimingCache.
 */
using EntityCache.Business.Accounting.TTMS;
using EntityCache.Core.Repository.Accounting.TTMS;
using EntityCache.Mapping.BusinessMappers.Accounting.TTMS;
using PacketParser.BusinessLayer.Models;
using PacketParser.Caching;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Accounting.TTMS
{
    public class TTMSCacheRepository :
        CacheRepository<TTMSBusiness>,
        ITTMSRepository,
        IDisposable
    {
        #region Privates
        private ITTMSRepository _dbRepository;
        #endregion

        public override IItemAsyncMapper<TTMSBusiness, TTMSBusiness> Mapper => TTMSMapper.Instance;
        public override bool HasStatus { get { return true; } }
        public override bool HasModified { get { return true; } }

        protected override TimingCache<Guid, TTMSBusiness> TimingCache { get; set; }


        /// <summary>
        /// cachingEnable defaults to true and only reaches the base constructor. The TimingCache
        /// below is built whether it is true or false.
        /// </summary>
        public TTMSCacheRepository(ITTMSRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, TTMSBusiness>(ContextGuid, Mapper, CachingTime);
        }

        #region ITTMSRepository
        public Task<IEnumerable<TTMSReportBusiness>> GetAllReportAsync(CancellationToken token, string tranName)
        {
            // There is no disposed check here, and the report comes from the database repository
            // rather than from the TimingCache.
            return _dbRepository.GetAllReportAsync(token, tranName);
        }
        #endregion
    }
}
