/*
 * Caches device records by Guid and adds lookups by serial and by device number that try the
 * in-memory TimingCache first. On a miss they ask the database repository. When it finds a device,
 * they store it in TimingCache under its Guid, so the next lookup by serial or number is served
 * from memory. Filtered listing goes straight to the database and does not fill the cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Attendance;
using EntityCache.Core.Repository;
using EntityCache.Mapping.Attandance;
using PacketParser.Caching;
using PacketParser.Entities;
using PacketParser.Filters.Attendance;
using PacketParser.Mapping;
using Serilog;

namespace EntityCache.Cache.Repository.Attendance
{
    public class DeviceInfoCacheRepository : SyncCacheRepository<DeviceInfoBusiness>, IDeviceInfoRepository
    {
        #region ---------------------------------------------------------------------- variable,Property & Constructor
        public override IItemAsyncMapper<DeviceInfoBusiness, DeviceInfoBusiness> Mapper => DeviceInfoMapper.Instance;

        public override bool HasStatus => true;

        public override bool HasModified => true;
        private IDeviceInfoRepository _dbRepository;

        protected override TimingCache<Guid, DeviceInfoBusiness> TimingCache { get; set; }
        #endregion
        #region ---------------------------------------------------------------------- Constructor
        public DeviceInfoCacheRepository(IDeviceInfoRepository dbRepo, int CachingTime, bool cachingEnable = true) : base(dbRepo, CachingTime, cachingEnable)
        {
            _dbRepository = dbRepo;
            TimingCache = new TimingCache<Guid, DeviceInfoBusiness>(ContextGuid, Mapper, CachingTime);
        }
        #endregion

        #region ---------------------------------------------------------------------------- GetBySerial
        public async Task<DeviceInfoBusiness> GetBySerialAsync(string serial, string tranName, CancellationToken token)
        {
            try
            {
                // Scans every cached device. SingleOrDefault throws InvalidOperationException if
                // two cached devices share this serial, and that exception is logged and rethrown
                // below.
                DeviceInfoBusiness device = TimingCache.GetAll().SingleOrDefault(p => p.SerialNumberStr == serial);
                if (device != null)
                    return device;

                device = await _dbRepository.GetBySerialAsync(serial, tranName, token);
                // If the database returns null, nothing is cached and null is returned for an
                // unknown serial.
                if (device != null)
                    await TimingCache.UpdateTimeAsync(device.Guid, device, tranName);
                return device;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }
        #endregion
        #region ---------------------------------------------------------------------------- GetByNumberAsync
        public async Task<DeviceInfoBusiness> GetByNumberAsync(short number, string tranName, CancellationToken token)
        {
            try
            {
                // Same cache-first pattern as the serial lookup, matching on DeviceNo. A duplicate
                // number among cached devices makes SingleOrDefault throw.
                DeviceInfoBusiness device = TimingCache.GetAll().SingleOrDefault(p => p.DeviceNo == number);
                if (device != null)
                    return device;

                device = await _dbRepository.GetByNumberAsync(number, tranName, token);
                // Only a found device is cached, keyed by its Guid rather than by the number; a
                // later lookup still finds it through the scan above.
                if (device != null)
                    await TimingCache.UpdateTimeAsync(device.Guid, device, tranName);
                return device;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        #endregion
        #region ---------------------------------------------------------------------------- GetAllAsync
        /// <summary>
        /// Passes the filter straight to the database repository, and the returned list is not
        /// added to TimingCache.
        /// </summary>
        public Task<List<DeviceInfoBusiness>> GetAllAsync(DeviceInfoFilter filter, string tranName, CancellationToken token)
        {
            return _dbRepository.GetAllAsync(filter, tranName, token);
        }
        #endregion
    }
}
