using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Attendance;

namespace TimeAttendanceDAL.Dal.Device
{
    /// <summary>
    /// An attendance device the program knows (table DeviceInfo): its number (Id, the device's
    /// machine number), name, serial, address, port and password.
    /// </summary>
    public partial class DeviceInfo
    {
        public short Id { get; set; }
        public Guid Guid { get; set; }
        public string DeviceName { get; set; }
        public string Desc { get; set; }
        public string SerialNumberStr { get; set; }
        public int TcpPort { get; set; }
        public bool Status { get; set; }
        public string Ip { get; set; }
        public string CommunicationPass { get; set; }

        private PacketParser.Entities.Attendance.DeviceModelEnumType _model;
        /// <summary>
        /// The model picked in the device window. A model whose maker the program names also sets the maker
        /// (TypeDeviceManufacture, which the test, the download and the real-time listeners read): NP2815, NP261 and
        /// NP302 are Ebio and NP395, NP586, NP587 and NP756 Sybenix (the special-management buttons and the Sybenix
        /// real-time reader), ZKT the LKTeco terminal (its port 4370), NP761 the visible-light terminal; other models
        /// keep the maker the record has.
        /// </summary>
        public PacketParser.Entities.Attendance.DeviceModelEnumType Model
        {
            get => _model;
            set
            {
                _model = value;
                TypeDeviceManufacture = value switch
                {
                    DeviceModelEnumType.NP2815 or DeviceModelEnumType.NP261 or DeviceModelEnumType.NP302 => DeviceManufacture.Ebio,
                    DeviceModelEnumType.NP395 or DeviceModelEnumType.DINP586 or DeviceModelEnumType.NP587 or DeviceModelEnumType.NP756 => DeviceManufacture.Sybenix,
                    DeviceModelEnumType.ZKTeco => DeviceManufacture.LKTeco,
                    DeviceModelEnumType.NP761 => DeviceManufacture.Lan_VisibleLight_NP761Plus,
                    _ => TypeDeviceManufacture
                };
            }
        }

        public DeviceInfo() { }

        /// <summary>The device of that number, read from the program's context; blank when there is none.</summary>
        public DeviceInfo(short id)
        {
            var device = Task.Run(() => GetAllAsync(EntityCacheConfig.CacheInstance.ContextGuid)).GetAwaiter().GetResult().FirstOrDefault(d => d.Id == id);
            if (device == null) return;
            Id = device.Id; Guid = device.Guid; DeviceName = device.DeviceName; Desc = device.Desc; SerialNumberStr = device.SerialNumberStr;
            TcpPort = device.TcpPort; Status = device.Status; Ip = device.Ip; CommunicationPass = device.CommunicationPass; Model = device.Model;
            DeviceNo = device.DeviceNo;
        }

        /// <summary>Every device, in the order of their numbers.</summary>
        public static async Task<List<DeviceInfo>> GetAllAsync(string contextGuid, CancellationToken token = default)
        {
            var ret = new List<DeviceInfo>();
            using var cn = new SqlConnection(contextGuid.GetSqlConnectionString());
            using var cmd = new SqlCommand("[sp_DeviceInfo_SelectAll]", cn) { CommandType = CommandType.StoredProcedure };
            await cn.OpenAsync(token);
            using var dr = await cmd.ExecuteReaderAsync(token);
            while (await dr.ReadAsync(token))
                ret.Add(new DeviceInfo
                {
                    Id = (short)dr["Id"],
                    Guid = (Guid)dr["Guid"],
                    DeviceName = dr["DeviceName"].ToString(),
                    Desc = dr["Desc"] is DBNull ? null : dr["Desc"].ToString(),
                    SerialNumberStr = dr["SerialNumberStr"] is DBNull ? null : dr["SerialNumberStr"].ToString(),
                    TcpPort = dr["TcpPort"] is DBNull ? 0 : Convert.ToInt32(dr["TcpPort"]),
                    Status = dr["Status"] is bool status && status,
                    Ip = dr["Ip"] is DBNull ? null : dr["Ip"].ToString(),
                    CommunicationPass = dr["CommunicationPass"] is DBNull ? null : dr["CommunicationPass"].ToString(),
                    Model = dr["Model"] is DBNull ? default : (PacketParser.Entities.Attendance.DeviceModelEnumType)(short)dr["Model"],
                    DeviceNo = dr["DeviceNo"] is DBNull ? default : Convert.ToInt16(dr["DeviceNo"]),
                    ContextGuid = contextGuid,
                    TypeDeviceManufacture = dr["TypeDeviceManufacture"] is DBNull ? default : (PacketParser.Entities.Attendance.DeviceManufacture)Convert.ToInt16(dr["TypeDeviceManufacture"]),
                    TransferMode = dr["TransferMode"] is DBNull ? default : (PacketParser.Entities.TypeConnection)Convert.ToInt16(dr["TransferMode"]),
                    PortRealtime = dr["PortRealtime"] is DBNull ? 0 : Convert.ToInt32(dr["PortRealtime"]),
                    CallBackIp = dr["CallBackIp"] is DBNull ? null : dr["CallBackIp"].ToString(),
                    DeviceColor = dr["DeviceColor"] is DBNull ? "White" : dr["DeviceColor"].ToString(),
                    MinCheck = dr["MinCheck"] is DBNull ? 0 : Convert.ToInt32(dr["MinCheck"]),
                    AutoRecieve = dr["AutoRecieve"] is bool autoRecieve && autoRecieve,
                    UseRealTime = dr["UseRealTime"] is bool useRealTime && useRealTime,
                    GetNewTaradodOnly = dr["GetNewTaradodOnly"] is bool newOnly && newOnly,
                    AutoSetDateTime = dr["AutoSetDateTime"] is bool autoSetDateTime && autoSetDateTime,
                    SyncTime = dr["SyncTime"] is DateTime syncTime ? syncTime : default,
                    RdEnrollDataTime = dr["RdEnrollDataTime"] is DateTime rdEnrollDataTime ? rdEnrollDataTime : default
                });
            return ret;
        }

        /// <summary>
        /// The device a punch came from: the one of that number whose serial is the punch's. A
        /// number or serial the program does not know is an error.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfoWithValue<DeviceInfo>> CheckAndGetDeviceInfoAsync(
            string contextGuid, string serialNumber, short deviceNo, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<DeviceInfo>();
            var devices = await GetAllAsync(contextGuid, token);
            ret.value = devices.FirstOrDefault(d => d.Id == deviceNo && d.SerialNumberStr == serialNumber);
            if (ret.value == null)
                ret.AddError($"دستگاهی با سریال: {serialNumber} , شناسه: {deviceNo} در لیست دستگاههای شما شناسایی نشد");
            return ret;
        }

        /// <summary>The name of the person who holds this code on the device.</summary>
        public static async Task<string> GetUserNameAsync(string contextGuid, DeviceInfo device, HardwareCodeCus hardwareCode)
        {
            var codes = await HardwareCodeCUSView.GetAsync(contextGuid, hardwareCode.PersonId);
            return codes.FirstOrDefault(c => c.DeviceId == device.Id && c.HardwareCode == hardwareCode.HardwareCode)?.FullName;
        }
    }
}
