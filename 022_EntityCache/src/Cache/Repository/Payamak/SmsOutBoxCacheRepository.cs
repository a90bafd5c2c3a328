/*
 * Caches outgoing SMS records by Guid in a TimingCache layered on CacheRepository, with caching
 * switchable through the cachingEnable constructor argument, which defaults to true. It adds no
 * queries of its own, so reads and writes follow the base class behaviour.
 */
using EntityCache.Business.Accounting.Payamak;
using EntityCache.Core;
using EntityCache.Core.Repository.Global;
using EntityCache.Mapping.BusinessMappers.Payamak;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;

namespace EntityCache.Cache.Repository.Payamak
{
    public class SmsOutBoxCacheRepository : CacheRepository<SmsOutBoxBusiness>, ISmsOutBoxRepository
    {
        private ISmsOutBoxRepository _dbRepository;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public override IItemAsyncMapper<SmsOutBoxBusiness, SmsOutBoxBusiness> Mapper => SmsOutBoxMapper.Instance;

        protected override PacketParser.Caching.TimingCache<Guid, SmsOutBoxBusiness> TimingCache { get; set; }
        public SmsOutBoxCacheRepository(ISmsOutBoxRepository dbRepository, int CachingTime, bool cachingEnable = true) : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new PacketParser.Caching.TimingCache<Guid, SmsOutBoxBusiness>(ContextGuid, Mapper, CachingTime);
        }
        /// <summary>
        /// IsDisposed is set before base.Dispose runs. A second Dispose call therefore returns at
        /// once, even if the first base dispose threw and was only logged.
        /// </summary>
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
