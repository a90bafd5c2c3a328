/*
 * Holds one attendance device's settings as a cache-bound business object and offers static
 * lookups that all go to the IDeviceInfo repository of the cache picked by a context GUID.
 * Instance members hook the object into BaseBusiness by supplying the database manager and the
 * editable repository from that same cache. Because both are resolved from the instance's
 * ContextGuid on each access, that value decides which cache an instance works against.
 */
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Core;
using EntityCache.Core;
using PacketParser.Entities.Interfaces.Attendance;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.Filters.Attendance;


namespace EntityCache.Business.Attendance
{
    public class DeviceInfoBusiness : BaseBusiness<DeviceInfoBusiness>, IDeviceInfo
    {
        /// <summary>
        /// Overrides the base property; DatabaseManager and GetRepository read it on every access,
        /// so setting it after construction changes which cache they resolve.
        /// </summary>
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
        /// Only ContextGuid is assigned; all device settings keep their type defaults until set.
        /// </summary>
        public DeviceInfoBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        /// <summary>
        /// Per-instance gate with a single slot, so at most one holder at a time per object; each
        /// new instance also gets its own uncancelled token source.
        /// </summary>
        SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        CancellationTokenSource _sendToken = new CancellationTokenSource();

        /// <summary>
        /// Not awaited, so the repository's task is handed back directly rather than wrapped in
        /// another async state machine.
        /// </summary>
        public static Task<DeviceInfoBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IDeviceInfo.GetAsync(guid, token, tranName);

        /// <summary>
        /// Unlike GetAsync, tranName comes before token here, and filter defaults to null. A null
        /// result from the repository comes back as null instead of throwing; otherwise devices are
        /// sorted by DeviceName, so names "B","A" return as "A","B", and equal names keep the
        /// repository's order because OrderBy is stable.
        /// </summary>
        public static async Task<List<DeviceInfoBusiness>> GetAllAsync(string contextGuid, DeviceInfoFilter filter = null, string tranName = "", CancellationToken token = default)
        {
            var allDevices = await ClsCache.GetCache(contextGuid).CacheRepository.IDeviceInfo.GetAllAsync(filter, tranName, token);
            return allDevices?.OrderBy(p => p.DeviceName)?.ToList();
        }
        /// <summary>
        /// tranName and token have no defaults here, so callers must pass both; the serial is
        /// handed to the repository unchanged.
        /// </summary>
        public static async Task<DeviceInfoBusiness> GetBySerialAsync(string contextGuid,string serial, string tranName, CancellationToken token)
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IDeviceInfo.GetBySerialAsync(serial, tranName, token);
        }
        /// <summary>
        /// Same pattern as the serial lookup, but keyed by the short device number.
        /// </summary>
        public static async Task<DeviceInfoBusiness> GetByNumberAsync(string contextGuid,short number, string tranName,
            CancellationToken token)
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IDeviceInfo.GetByNumberAsync(number, tranName, token);
        }

        /// <summary>
        /// Fetched through ClsCache on every get rather than stored, using the context's
        /// AttDatabaseManager.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AttDatabaseManager;

        /// <summary>
        /// Returns the same IDeviceInfo repository the static lookups use, typed as
        /// IEditableDelivery for BaseBusiness.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.IDeviceInfo;
        }
        /// <summary>
        /// Static, so this one-slot semaphore is shared by every DeviceInfoBusiness in the process
        /// across all contexts, unlike the per-instance gate above.
        /// </summary>
        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
    }
}
