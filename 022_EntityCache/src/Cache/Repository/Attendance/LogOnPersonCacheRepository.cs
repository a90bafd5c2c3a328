/*
 * Caches logged-on person records by Guid on top of the plain cache base. Caching is always
 * switched on, because true is passed to the base constructor instead of a caller-supplied flag.
 * Everything beyond the mapper, the flags and the TimingCache built in the constructor comes from
 * the base.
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
    internal class LogOnPersonCacheRepository : CacheRepository<LogOnPersonBusiness>,ILogOnPersonRepository
    {
        #region ---------------------------------------------------------------------- variable,Property & Constructor

        public override IItemAsyncMapper<LogOnPersonBusiness, LogOnPersonBusiness> Mapper => LogOnPersonMapper.Instance;
        public override bool HasStatus => true;

        public override bool HasModified => true;

        private ILogOnPersonRepository _dbRepository;
        protected override TimingCache<Guid, LogOnPersonBusiness> TimingCache { get; set; }
        public LogOnPersonCacheRepository(ILogOnPersonRepository dbRepository, int CachingTime ) : base(dbRepository, CachingTime, true )
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, LogOnPersonBusiness>(ContextGuid, Mapper, CachingTime);
        }

        #endregion

    }
}
