/*
 * Holds the settings and identity of one attendance device, and offers static lookups that all go
 * through the cache chosen by a context guid. Each static method calls
 * ClsCache.GetCache(contextGuid) and hands the work to that cache's IDeviceInfo repository.
 * Instance members do the same lookup with the ContextGuid passed to the constructor. GetAllAsync
 * also sorts its results by DeviceName before returning them.
 */
using EntityCache.Business.Core;
using EntityCache.Core;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Attendance;
using PacketParser.Filters.Attendance;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Attendance
{
    public class DeviceInfoBusiness : BaseBusiness<DeviceInfoBusiness>, IDeviceInfo
    {
        /// <summary>
        /// This is looked up again on every access, so it always follows whatever cache ClsCache
        /// returns for the current ContextGuid, and it uses that cache's attendance database
        /// manager.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AttDatabaseManager;
        public override string ContextGuid { get; set; }
        public Guid Guid { get; set; }
        public bool AutoRecieve { get; set; }
        public bool AutoSetDateTime { get; set; }
        public string CommunicationPass { get; set; }
        public string DefultGetWay { get; set; }
        public string Desc { get; set; }
        public string DeviceName { get; set; }
        public short DeviceNo { get; set; }
        public string DeviceType { get; set; }
        public string EngineVersion { get; set; }
        public string FwVersion { get; set; }
        public bool GetNewTaradodOnly { get; set; }
        public string HostIp { get; set; }
        public short Id { get; set; }
        public string Ip { get; set; }
        public string MacAddress { get; set; }
        public int MinCheck { get; set; }
        public DeviceModelEnumType Model { get; set; }
        public int PortRealtime { get; set; }
        public DateTime RdEnrollDataTime { get; set; }
        public string SerialNumberStr { get; set; }
        public object SourceObj { get; set; }
        public string SubnetMask { get; set; }
        public DateTime SyncTime { get; set; }
        public int TcpPort { get; set; }
        public TypeConnection TransferMode { get; set; }
        public DeviceManufacture TypeDeviceManufacture { get; set; }
        public bool UseDhcp { get; set; }
        public bool UseRealTime { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        /// <summary>
        /// Every cache lookup on an instance depends on ContextGuid, so the instance is tied to one
        /// context from the moment it is built.
        /// </summary>
        public DeviceInfoBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        public static async Task<List<DeviceInfoBusiness>> GetAllAsync(string contextGuid, DeviceInfoFilter filter = null, string tranName = "", CancellationToken token = default)
        {
            var list = await ClsCache.GetCache(contextGuid).CacheRepository.IDeviceInfo.GetAllAsync(filter, tranName, token);
            // If the repository returns null, the ?. chain returns null, not an empty list.
            // OrderBy is a stable sort, so devices with the same DeviceName stay in the order the
            // repository gave them.
            return list?.OrderBy(p => p.DeviceName)?.ToList();
        }

        /// <summary>
        /// Here token comes before tranName, unlike GetBySerialAsync and GetByNumberAsync. Callers
        /// who pass both arguments by position must follow this order.
        /// </summary>
        public static Task<DeviceInfoBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IDeviceInfo.GetAsync(guid, token, tranName);

        public static Task<DeviceInfoBusiness> GetBySerialAsync(string contextGuid,
            string serial, string tranName, CancellationToken token)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IDeviceInfo.GetBySerialAsync(serial, tranName, token);
        }

        public static Task<DeviceInfoBusiness> GetByNumberAsync(string contextGuid,
            short number, string tranName, CancellationToken token)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IDeviceInfo.GetByNumberAsync(number, tranName, token);
        }

        /// <summary>
        /// Returns the same IDeviceInfo repository that the static lookups use, found through this
        /// instance's ContextGuid.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.IDeviceInfo;
        }

    }
}
