/*
 * Caches person leave records by Guid on top of the synchronising cache base. Apart from the
 * mapper and the status and modified flags, its only work is building a TimingCache from the
 * base's ContextGuid, this Mapper and CachingTime. All other behaviour comes from the base.
 */
using System;
using EntityCache.Business.Attendance;
using EntityCache.Core.Repository.Attendance;
using EntityCache.Mapping.BusinessMappers.Attendance;
using PacketParser.Caching;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Cache.Repository.Attendance
{
    public class AttPersonLeaveCacheRepository : SyncCacheRepository<AttPersonLeaveBusiness> , IAttPersonLeaveRepository
    {
        #region ---------------------------------------------------------------------- variable,Property & Constructor

        public override IItemAsyncMapper<AttPersonLeaveBusiness, AttPersonLeaveBusiness> Mapper => AttPersonLeaveMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        private IAttPersonLeaveRepository _dbRepository;

        protected override TimingCache<Guid, AttPersonLeaveBusiness> TimingCache { get; set; }

        /// <summary>
        /// cachingEnable defaults to true, so caching is on unless a caller passes false.
        /// </summary>
        public AttPersonLeaveCacheRepository(IAttPersonLeaveRepository dbRepo, int CachingTime, bool cachingEnable= true) : base(dbRepo, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepo;
            TimingCache = new TimingCache<Guid, AttPersonLeaveBusiness>(ContextGuid, Mapper, CachingTime);
        }

        #endregion
    }
}
