using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Attendance.SDK.LAN_VisibleLight;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Dal.Device.DALNENOREbio;
using TimeAttendanceDAL.Dal.Device.IxvaTec;
using TimeAttendanceDAL.Dal.Device.Witesay;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDevices;

namespace TimeAttendanceDAL.Dal.Device
{
    /// <summary>
    /// The device members the device windows (049 FrmDevice, FrmDeviceMain, FrmWaitGetDeviceInfo) name: how the
    /// device is reached and read, the record's reads and save, and the test and punch download, each through the
    /// terminal class of the device's maker.
    /// </summary>
    public partial class DeviceInfo
    {
        public string ContextGuid { get; set; }
        public TypeConnection TransferMode { get; set; }
        public DeviceManufacture TypeDeviceManufacture { get; set; }
        public string CallBackIp { get; set; }
        public string DeviceColor { get; set; } = "White";
        public bool UseRealTime { get; set; }
        public int PortRealtime { get; set; }
        public int MinCheck { get; set; }
        public bool AutoRecieve { get; set; }
        public bool GetNewTaradodOnly { get; set; }
        public bool AutoSetDateTime { get; set; }
        /// <summary>When the device's clock was last set (SyncDeviceAsync); the main window polls a device again MinCheck minutes later.</summary>
        public DateTime SyncTime { get; set; }
        public DateTime RdEnrollDataTime { get; set; }
        /// <summary>The window that asked for the punches (the main window), the source of the events below.</summary>
        public object SourceObj { get; set; }

        /// <summary>Raised with the count when punches were read and stored, and when the device does not answer.</summary>
        public event EventNotification OnReceiveData, OnDisconnected;
        /// <summary>Raised when a read ended well (the sport club's enrolment refresh follows it).</summary>
        public event EventHandler OnFinishGetData;

        /// <summary>A new device of this context (not saved yet).</summary>
        public DeviceInfo(string contextGuid)
        {
            ContextGuid = contextGuid;
            Ip = "";
            CommunicationPass = "0";
        }

        public static async Task<DeviceInfo> GetByIdAsync(string contextGuid, int id, CancellationToken token = default) =>
            WithContext(contextGuid, (await GetAllAsync(contextGuid, token)).FirstOrDefault(d => d.Id == id));

        public static async Task<DeviceInfo> GetByDeviceNoAsync(string contextGuid, short deviceNo, CancellationToken token = default) =>
            WithContext(contextGuid, (await GetAllAsync(contextGuid, token)).FirstOrDefault(d => d.DeviceNo == deviceNo));

        private static DeviceInfo WithContext(string contextGuid, DeviceInfo device)
        {
            if (device != null) device.ContextGuid = contextGuid;
            return device;
        }

        /// <summary>The number a new device takes: one past the highest in use.</summary>
        public async Task<int> LastDeviceNoAsync(CancellationToken token = default)
        {
            var devices = await GetAllAsync(ContextGuid, token);
            return devices.Count == 0 ? 1 : devices.Max(d => d.DeviceNo) + 1;
        }

        /// <summary>Inserts the device (Id 0) or updates it; false when the database refuses.</summary>
        public async Task<bool> SaveAsync(CancellationToken token = default)
        {
            try
            {
                using var cn = new SqlConnection(ContextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand(Id == 0 ? "[sp_DeviceInfo_Insert]" : "[sp_DeviceInfo_Update]", cn) { CommandType = CommandType.StoredProcedure };
                if (Guid == Guid.Empty) Guid = Guid.NewGuid();
                if (Id != 0) cmd.Parameters.AddWithValue("@Id", Id);
                cmd.Parameters.AddWithValue("@Guid", Guid);
                cmd.Parameters.AddWithValue("@DeviceNo", DeviceNo);
                cmd.Parameters.AddWithValue("@DeviceName", DeviceName ?? "");
                cmd.Parameters.AddWithValue("@Desc", Desc ?? "");
                cmd.Parameters.AddWithValue("@SerialNumberStr", SerialNumberStr ?? "");
                cmd.Parameters.AddWithValue("@Model", (short)Model);
                cmd.Parameters.AddWithValue("@TypeDeviceManufacture", (short)TypeDeviceManufacture);
                cmd.Parameters.AddWithValue("@TransferMode", (short)TransferMode);
                cmd.Parameters.AddWithValue("@Ip", Ip ?? "");
                cmd.Parameters.AddWithValue("@TcpPort", TcpPort);
                cmd.Parameters.AddWithValue("@PortRealtime", PortRealtime);
                cmd.Parameters.AddWithValue("@CommunicationPass", CommunicationPass ?? "0");
                cmd.Parameters.AddWithValue("@CallBackIp", (object)CallBackIp ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@DeviceColor", DeviceColor ?? "");
                cmd.Parameters.AddWithValue("@MinCheck", MinCheck);
                cmd.Parameters.AddWithValue("@AutoRecieve", AutoRecieve);
                cmd.Parameters.AddWithValue("@UseRealTime", UseRealTime);
                cmd.Parameters.AddWithValue("@GetNewTaradodOnly", GetNewTaradodOnly);
                cmd.Parameters.AddWithValue("@AutoSetDateTime", AutoSetDateTime);
                cmd.Parameters.AddWithValue("@Status", Status);
                await cn.OpenAsync(token);
                await cmd.ExecuteNonQueryAsync(token);
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        /// <summary>Removes the device; false when the database refuses.</summary>
        public async Task<bool> DeleteAsync(CancellationToken token = default)
        {
            try
            {
                using var cn = new SqlConnection(ContextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand("[sp_DeviceInfo_Delete]", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@Id", Id);
                await cn.OpenAsync(token);
                await cmd.ExecuteNonQueryAsync(token);
                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }

        private bool OnLan => TransferMode == TypeConnection.Lan;

        private int Password => int.TryParse(CommunicationPass, out var password) ? password : 0;

        /// <summary>
        /// Sets the device's clock to this machine's when AutoSetDateTime is on (the device window's option), through
        /// its maker's class; the terminals that post their punches (LKTeco, NP761) and an Ebio on the network (whose
        /// class sets the clock as it reads) get no call here.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SyncDeviceAsync(CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (!AutoSetDateTime) return ret;
            try
            {
                var done = await Task.Run(() => TypeDeviceManufacture switch
                {
                    DeviceManufacture.Sybenix or DeviceManufacture.DynamicSybenix =>
                        (OnLan ? new clsSybenix(ContextGuid, DeviceNo, Password, Ip, TcpPort, GetNewTaradodOnly) : new clsSybenix(ContextGuid, DeviceNo)).SetDateTime(DateTime.Now),
                    DeviceManufacture.Cm03_String =>
                        (OnLan ? new clsWiteasy(ContextGuid, DeviceNo, Password, Ip, TcpPort, GetNewTaradodOnly) : new clsWiteasy(ContextGuid, DeviceNo)).SetDateTime(DateTime.Now),
                    DeviceManufacture.Ebio when !OnLan => new EbioClass(ContextGuid, DeviceNo).SetDateTime(DateTime.Now),
                    _ => true
                }, token);
                if (done) SyncTime = DateTime.Now;
                else ret.AddError($"[تنظیم ساعت دستگاه {DeviceName} انجام نشد]");
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        private void Notify(EventNotification handler, NotificationEnum kind, string message) =>
            handler?.Invoke(SourceObj ?? this, new EventArgsNotify(ContextGuid) { NotificationEnum = kind, Title = DeviceName, Message = message });

        /// <summary>Whether the device answers, asked through its maker's terminal class.</summary>
        public async Task<ReturnedSaveFuncInfoWithValue<bool>> TestConnectionAsync()
        {
            var ret = new ReturnedSaveFuncInfoWithValue<bool>();
            try
            {
                switch (TypeDeviceManufacture)
                {
                    case DeviceManufacture.Ebio:
                        // Over the network the class reaches the device on a thread of its own, as it reads (GetGLogData).
                        ret.value = await Task.Run(() =>
                        {
                            var ebio = OnLan ? new EbioClass(ContextGuid, DeviceNo, Password, Ip, TcpPort) : new EbioClass(ContextGuid, DeviceNo);
                            if (OnLan) ebio.GetGLogData();
                            return ebio.TestConnection();
                        });
                        break;
                    case DeviceManufacture.Sybenix:
                    case DeviceManufacture.DynamicSybenix:
                        ret.value = (OnLan ? new clsSybenix(ContextGuid, DeviceNo, Password, Ip, TcpPort, GetNewTaradodOnly) : new clsSybenix(ContextGuid, DeviceNo)).TestConnection();
                        break;
                    case DeviceManufacture.Cm03_String:
                        ret.value = (OnLan ? new clsWiteasy(ContextGuid, DeviceNo, Password, Ip, TcpPort, GetNewTaradodOnly) : new clsWiteasy(ContextGuid, DeviceNo)).TestConnection();
                        break;
                    case DeviceManufacture.Lan_VisibleLight_NP761Plus:
                        ret.value = await new VisibleLightLanSDK(Ip, CommunicationPass == "0" ? "" : CommunicationPass).IsConnectAsync();
                        break;
                    default:
                        // The real-time terminals (LKTeco) send their punches to the program's server: the address answers.
                        ret.value = !(await Utility.Utility.PingAsync(Ip)).HasError;
                        break;
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Reads the device's punches through its maker's terminal class (an Ebio device through the window frmEbio
        /// the caller made on the UI thread) and stores them; sb gathers the steps for the log. The count read is an
        /// information, a device that does not answer an error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ReceiveDataAsync(StringBuilder sb, FrmEbio frmEbio, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                sb?.AppendLine($"{DateTime.Now} device {DeviceNo} ({TypeDeviceManufacture}, {TransferMode})");
                List<RecordAllDevice> records = null;
                switch (TypeDeviceManufacture)
                {
                    case DeviceManufacture.Ebio:
                        if (frmEbio?.Conected == true)
                            records = GetNewTaradodOnly ? frmEbio.GetNewLogOnPublic(false) : frmEbio.GetAllLogOnPublic(false);
                        break;
                    case DeviceManufacture.Sybenix:
                    case DeviceManufacture.DynamicSybenix:
                        var sybenix = OnLan ? new clsSybenix(ContextGuid, DeviceNo, Password, Ip, TcpPort, GetNewTaradodOnly) : new clsSybenix(ContextGuid, DeviceNo);
                        if (sybenix.Conected) records = sybenix.GetAllLogOnPublic();
                        break;
                    case DeviceManufacture.Cm03_String:
                        var witeasy = OnLan ? new clsWiteasy(ContextGuid, DeviceNo, Password, Ip, TcpPort, GetNewTaradodOnly) : new clsWiteasy(ContextGuid, DeviceNo);
                        if (witeasy.Conected) records = witeasy.GetAllLogOnPublic();
                        break;
                    default:
                        // LKTeco and the NP761 post each punch to the program as it happens (the real-time server and
                        // the call-back address): nothing is read from them here.
                        return ret.AddInformation($"[ترددهای دستگاه {DeviceName} بصورت آنی دریافت میشوند]");
                }
                if (records == null)
                {
                    Notify(OnDisconnected, NotificationEnum.NotConnectedToDevice, $"[ارتباط با دستگاه {DeviceName} برقرار نیست]");
                    return ret.AddError($"[ارتباط با دستگاه {DeviceName} برقرار نیست]");
                }
                sb?.AppendLine($"{records.Count} punches read");
                token.ThrowIfCancellationRequested();
                if (records.Count > 0)
                    await new LogOnPersonel(ContextGuid).SaveTaradodAsync(records, token);
                ret.AddInformation($"[{records.Count} تردد از دستگاه {DeviceName} دریافت شد]");
                Notify(OnReceiveData, NotificationEnum.ReceiveTaradodd, ret.InformationMessage);
                OnFinishGetData?.Invoke(SourceObj ?? this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                sb?.AppendLine(ex.Message);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
