/*
 * Biometric repository over the plain CacheRepository base with a Guid-keyed timing cache of
 * BiometricBusiness. The lookup by person and device group is forwarded to the database
 * repository, and Dispose releases that reference once.
 */
using EntityCache.Core.Repository.Attendance;
using PacketParser.BusinessLayer;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository.Attendance.Biometric
{
    public class BiometricCacheRepository : CacheRepository<EntityCache.Business.Attendance.BiometricBusiness>, IBiometricRepository
    {
        private EntityCache.Core.Repository.Attendance.IBiometricRepository _dbRepository;

        public override PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.Attendance.BiometricBusiness, EntityCache.Business.Attendance.BiometricBusiness> Mapper =>
            EntityCache.Mapping.BusinessMappers.Attendance.BiometricMapper.Instance;

        /// <summary>
        /// Status tracking is off for biometric records, while modified tracking stays on.
        /// </summary>
        public override bool HasStatus => false;

        public override bool HasModified => true;

        public bool IsDisposed { get; private set; }

        protected override TimingCache<Guid, EntityCache.Business.Attendance.BiometricBusiness> TimingCache { get; set; }

        public BiometricCacheRepository(EntityCache.Core.Repository.Attendance.IBiometricRepository dbRepository, int CachingTime, bool cachingEnable = true)
                : base(dbRepository, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepository;
            TimingCache = new TimingCache<Guid, Business.Attendance.BiometricBusiness>(ContextGuid, Mapper, CachingTime);
        }

        /// <summary>
        /// IsDisposed is set first, so a second call returns before it touches _dbRepository or
        /// base.Dispose; errors are logged and swallowed.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                _dbRepository = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Looks up by personGuid plus deviceGroup rather than by the record Guid, so this read
        /// goes to the database repository every time; after Dispose it throws
        /// NullReferenceException.
        /// </summary>
        public Task<Business.Attendance.BiometricBusiness> GetAsync(Guid personGuid, EnDeviceGroup deviceGroup, CancellationToken token, string tranName)
        {
            return _dbRepository.GetAsync(personGuid, deviceGroup, token, tranName);
        }
    }
}
