/*
 * Keeps one client per context key in a static registry, and on initialization starts a log server
 * on a port with four handlers: time logs, admin logs, alarm logs and pings. Each time log and
 * ping is first checked against a per-instance device cache. Serials already rejected fail at
 * once. Unknown serials are looked up by terminal id and either cached or added to the rejected
 * list, with a notification. An accepted time log is mapped to a traffic code, saved with its time
 * cut to the minute, acknowledged to the terminal when the save reports a positive count, and
 * announced by notification and outside event. DeInitializeAsync empties both caches and disposes
 * the server.
 */
using PacketParser;
using PacketParser.Attendance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Utility;
using TimeAttendanceDevices;

namespace TimeAttendanceDAL
{
    public partial class EbioClient
    {
        /// <summary>
        /// Static registry shared by all instances and keyed by context guid, filled lazily by
        /// GetEbioClient.
        /// </summary>
        private static ConcurrentDictionary<string, EbioClient> _dic = new ConcurrentDictionary<string, EbioClient>();
        /// <summary>
        /// Replaced on every save; the previous source is cancelled first, so a save still running
        /// from an earlier log receives a cancellation request.
        /// </summary>
        private CancellationTokenSource TokenSourceCalcTaradods = new CancellationTokenSource();
        /// <summary>
        /// Accepted devices by serial number, filled by CheckAndGetDeviceInfo and emptied by
        /// DeInitializeAsync.
        /// </summary>
        private Dictionary<string, DeviceInfo> deviceDictionary = new Dictionary<string, DeviceInfo>();
        /// <summary>
        /// Serials whose terminal id did not match the stored device; their logs and pings are
        /// refused until DeInitializeAsync clears the list.
        /// </summary>
        private List<string> spamSerialList = new List<string>();

        public EbioClient() { }
        /// <summary>
        /// Returns the instance stored under the key, or creates and registers a new one, so
        /// callers passing the same key share the device caches and the log server.
        /// </summary>
        public static EbioClient GetEbioClient(string contextGuid)
        {
            _dic.TryGetValue(contextGuid, out EbioClient logClient);
            if (logClient != null)
            {
                return logClient;
            }
            else
            {
                logClient = new EbioClient();
                _dic.TryAdd(contextGuid, logClient);
                return logClient;
            }
        }

        /// <summary>
        /// Any exception from building the log server is only logged, and the returned task is
        /// always already completed.
        /// </summary>
        public Task InitializeAsync(ushort portNumber)
        {
            try
            {
                m_logServer = new LogServer(portNumber,
                                                    OnTimeLogAsync,
                                                    OnAdminLogAsync,
                                                    OnAlarmLogAsync,
                                                    OnPing);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// Clears both caches before disposing the server, so a rejected serial gets a fresh check
        /// after the next initialization.
        /// </summary>
        public Task DeInitializeAsync()
        {
            try
            {
                spamSerialList.Clear();
                deviceDictionary.Clear();
                m_logServer?.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return Task.CompletedTask;
        }
        /// <summary>
        /// A failed device check returns early with its error copied into the result, and no reply
        /// is sent. After a successful check the outside event is recorded whatever the save
        /// returned. Exceptions are only logged, so the result then carries no error.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> OnTimeLogAsync
                        (string terminalType,
                        int terminalId,
                        string serialNumber,
                        int transactionId,
                        DateTime logTime,
                        long personNo,
                        int doorId,
                        string attendanceStatus,
                        string verifyMode,
                        int jobCode,
                        string antipass,
                        byte[] photo,
                        TerminalEbio terminal)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var retDevice = CheckAndGetDeviceInfo(serialNumber, (short)terminalId);
            if (retDevice.HasError)
            {
                ret.AddReturnedValue(retDevice);
                return ret;
            }

            DeviceInfo deviceInfo = retDevice.value;
            int idTerafic = GetIdTerafic(attendanceStatus);

            try
            {
                // Only the count is used here; the returned list is not read.
                var (ret1, lstEmails) = await SaveTaradod(personNo, terminalId, idTerafic, logTime);
                // "UploadedLog" is sent only when the save reports a positive count, so a log that
                // saves nothing gets no acknowledgement.
                if (ret1 > 0)
                {
                    terminal.SendReply("UploadedLog", transactionId);
                    // The person number is narrowed to int for the lookup, as it is for the saved
                    // record.
                    string personName = new TimeAttendanceDAL.Dal.DALNENORPerson.Person((int)personNo, "")?.FullName;
                    // Builds the notification from the serial, the version, the person name, the
                    // Shamsi log time and the device name, each passed through FixForTelegram; a
                    // null deviceInfo gives a single space.
                    string messageTelegram = string.Format("سریال قفل:{0} \r\n نسخه نرم افزار:{1}\r\n نام: {2}\r\n زمان: {3}\r\n دستگاه: {4}",
                     JALLEDEX.LK.GetSerialNumber(Package.HoghoghVaDastmozd).ToString().FixForTelegram(), VersionManagment.AssemblyVersion3Num(),
                     personName.FixForTelegram(), logTime.ToShamsiDateTime(), deviceInfo?.DeviceName.FixForTelegram() ?? " ");
                    Utility.Utility.MessageBoxShowByNotif(false, NotificationEnum.TaradodShode, messageTelegram, "", 3);
                }

                //send event to outside
                DeviceEventsEntity.SaveEventMessage(GetDeviceType(terminalType), terminalId, serialNumber, transactionId, logTime, personNo, "taradodLog");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }
        private string GetDeviceType(string terminalType)
        {
            return WebAttendanceDeviceInfo.DetectDeviceType(terminalType).ToString();
        }
        /// <summary>
        /// Returns (0, null) when an exception is thrown, which the caller treats as nothing saved.
        /// </summary>
        private async Task<(int, List<string>)> SaveTaradod(long userId, int terminalId, int idTerafic, DateTime logTime)
        {
            var retTuple = (0, (List<string>)null);
            try
            {
                // Drops seconds and milliseconds, so 08:15:42.500 becomes 08:15:00 and every log
                // within one minute gets the same time.
                DateTime fixLogTime = new DateTime(logTime.Year, logTime.Month, logTime.Day, logTime.Hour, logTime.Minute, 0);
                var taradods = new List<RecordAllDevice>{
                                new RecordAllDevice(EntityCacheConfig.CacheInstance.ContextGuid,(int)userId,terminalId,0,(short)idTerafic,0,fixLogTime,Guid.NewGuid())
                            };
                TokenSourceCalcTaradods?.Cancel();
                TokenSourceCalcTaradods = new CancellationTokenSource();
                CancellationToken token = TokenSourceCalcTaradods.Token;
                retTuple = await (new TimeAttendanceDAL.Dal.Taradod.LogOnPersonel(EntityCacheConfig.CacheInstance.ContextGuid, fixLogTime)).SaveTaradodAsync(taradods, token);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return retTuple;
        }
        /// <summary>
        /// A rejected or failing device gets no "KeptAlive" reply and no event.
        /// </summary>
        private void OnPing(string terminalType, int terminalId, string serialNumber, int transactionId, DateTime timeLive, TerminalEbio terminal)
        {
            try
            {
                var retDevice = CheckAndGetDeviceInfo(serialNumber, (short)terminalId);
                if (retDevice.HasError)
                    return;

                terminal.SendReply("KeptAlive", transactionId);

                //send event to outside
                DeviceEventsEntity.SaveEventMessage(GetDeviceType(terminalType), terminalId, serialNumber, transactionId, timeLive, 0, "KeptAlive");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Admin logs skip the device check: they are acknowledged and recorded for any serial, and
        /// an exception is both logged and added to the result.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> OnAdminLogAsync(string terminalType, int terminalId, string serialNumber, int transactionId, DateTime adminTime, long adminId, long userId, string action, int result, TerminalEbio terminal)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                terminal.SendReply("UploadedLog", transactionId);
                //send event to outside
                DeviceEventsEntity.SaveEventMessage(GetDeviceType(terminalType), terminalId, serialNumber, transactionId, adminTime, userId, "AdminLog");
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        /// <summary>
        /// Alarm logs are neither acknowledged nor recorded; the result is always empty.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> OnAlarmLogAsync(string terminalType, int terminalId, string serialNumber, int transactionId, DateTime logTime, long userId, int doorId, string alarmType, TerminalEbio terminal)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            return ret;
        }
        /// <summary>
        /// Gives an error for a rejected serial, an error for a serial that does not match its
        /// terminal id, or the cached DeviceInfo.
        /// </summary>
        private ReturnedSaveFuncInfoWithValue<DeviceInfo> CheckAndGetDeviceInfo(string serialNumber, short terminalId)
        {
            var returned = new ReturnedSaveFuncInfoWithValue<DeviceInfo>();
            try
            {
                // Rejected serials return before any database lookup.
                if (spamSerialList?.Count > 0 && spamSerialList.Contains(serialNumber))
                {
                    returned.AddError(EnSystem.UI, "the device is not define for you...");
                    return returned;
                }

                DeviceInfo deviceInfo = null;
                deviceDictionary?.TryGetValue(serialNumber, out deviceInfo);
                if (deviceInfo == null)
                {
                    // Loads the device stored for the terminal id and accepts it only if its
                    // serial matches; for example, serial "A1" arriving with id 3, whose stored
                    // serial is "B2", is rejected and added to spamSerialList.
                    var deviceInfoFromDB = new DeviceInfo(terminalId);
                    if (deviceInfoFromDB.SerialNumberStr != serialNumber)
                    {
                        spamSerialList?.Add(serialNumber);
                        string message = string.Format("دستگاهی با سریال: {0} , شناسه: {1}  \r\n در لیست دستگاههای شما شناسایی نشد\r\n لذا تردد های دستگاه مذکور دریافت نخواهند شد", serialNumber, terminalId);
                        Utility.Utility.MessageBoxShowByNotif(false, NotificationEnum.Error, message, "", 6);
                        returned.AddError(EnSystem.UI, message);
                        return returned;
                    }
                    // The key check avoids a duplicate-key exception from Add, and the lookup that
                    // follows fills deviceInfo from the cache.
                    if (deviceDictionary != null && !deviceDictionary.ContainsKey(serialNumber))
                        deviceDictionary?.Add(serialNumber, deviceInfoFromDB);
                    deviceDictionary?.TryGetValue(serialNumber, out deviceInfo);
                }
                // Null only on the error paths above.
                returned.value = deviceInfo;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                returned.AddError(EnSystem.UI, ex.Message);
            }
            return returned;
        }

        /// <summary>
        /// Maps status text to a traffic code; for example "Overtime On" gives 0x0201 (513). Null
        /// or unrecognised text falls to the default and gives 0.
        /// </summary>
        private int GetIdTerafic(string status)
        {
            int idTerafic = 0;
            try
            {
                switch (status)
                {
                    case "Duty On":
                        idTerafic = 1;
                        break;
                    case "Duty Off":
                        idTerafic = 0x0101;
                        break;
                    case "Overtime Off":
                        idTerafic = 0x0301;
                        break;
                    case "Overtime On":
                        idTerafic = 0x0201;
                        break;
                    case "In":
                        idTerafic = 0x0401;
                        break;
                    case "Out":
                        idTerafic = 0x0501;
                        break;
                    default:
                        idTerafic = 0;
                        break;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return idTerafic;
        }
    }

}
