/*
 * Receives real-time events from Ebio attendance servers, one per configured port, and saves
 * attendance logs from them. Start creates a server for each port, attaches the four event
 * handlers and keeps each server in a port-keyed dictionary; Stop detaches, disposes and removes
 * them. For a time log the device is resolved through DeviceInfo.CheckAndGetDeviceInfoAsync
 * against deviceDictionary2, the status text is mapped to an action code, the record is saved, the
 * device is acknowledged and a notification is shown. Start must run first because every lookup
 * and save passes ContextGuid, and the static cancellation sources are shared by all calls until
 * Dispose.
 */
using PacketParser.Assistance.Net;
using PacketParser.Assistance.Net.Ebio;
using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Utility;
using Serilog;
using TimeAttendanceDevices;


namespace TimeAttendanceUI.EbioRealTime
{
    public static class EbioRealTimeProcess
    {
        private static CancellationTokenSource _tokenSourceCalcTaradods;
        /// <summary>
        /// Shared by every SaveTaradodAsync call; it is recreated lazily if Dispose has set it to
        /// null.
        /// </summary>
        private static CancellationTokenSource TokenSourceCalcTaradods = new CancellationTokenSource();
        /// <summary>
        /// Replaced on each ping, so cancelling the old source cancels the device lookup of any
        /// ping still in flight.
        /// </summary>
        private static CancellationTokenSource TokenPing = new CancellationTokenSource();
        /// <summary>
        /// Replaced on each time log; its token serves both the device lookup and the person
        /// lookup, so a newer log cancels those lookups for an older one still running.
        /// </summary>
        private static CancellationTokenSource TokenGetAndCheckDevice = new CancellationTokenSource();
        /// <summary>
        /// Set by Start and passed to every device lookup, person lookup and save.
        /// </summary>
        public static string ContextGuid;
        /// <summary>
        /// key as device SerialNumber
        /// </summary>
        public static Dictionary<string, DeviceInfo> deviceDictionary2 = new Dictionary<string, DeviceInfo>();
        /// <summary>
        /// Maps the device's status text to the numeric IoMode stored with the record, e.g.
        /// "Overtime On" gives 513. Matching is exact and case-sensitive, and a null or unknown
        /// text reaches the default branch.
        /// </summary>
        private static int GetIdTerafic(string status)
        {
            int idAction = 0;
            try
            {
                switch (status)
                {
                    case "Duty On":
                        idAction = 1;
                        break;
                    case "Duty Off":
                        idAction = 257;
                        break;
                    case "Overtime Off":
                        idAction = 769;
                        break;
                    case "Overtime On":
                        idAction = 513;
                        break;
                    case "In":
                        idAction = 1025;
                        break;
                    case "Out":
                        idAction = 1281;
                        break;
                    default:
                        // An unrecognised status is reported to the web monitoring channel and
                        // yields 0, which the caller still saves.
                        PacketParser.Entities.WebTelegramMessage.GetAttendanceRealTimeMonitoring_bot().Sent2web("❌❌ActionString IS=> " + status + " ❌❌");
                        idAction = 0;
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
            return idAction;
        }

        /// <summary>
        /// شروع گرفتن اطلاعات ابژوری به صورت ایوت
        /// </summary>
        private static ConcurrentDictionary<int, EbioServer> _dicEbioServers = new ConcurrentDictionary<int, EbioServer>();

        /// <summary>
        /// Handles one time log: device lookup, save, acknowledgement, notification and event
        /// record, in that order. Any exception is logged and an empty result is returned.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> OnTimeLogAsync(object sender, TimeLogEventLog e)
        {
            ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            try
            {
                var serial = e.serialNumber;
                var termId = e.termId;
                StringBuilder sb = new StringBuilder();
                sb.AppendLine($"line 76 method OnTimeLogAsync in {DateTime.Now}");
                // Cancelling before replacing means only the newest time log keeps a live token.
                TokenGetAndCheckDevice?.Cancel();
                TokenGetAndCheckDevice = new CancellationTokenSource();
                var CTS76 = TokenGetAndCheckDevice.Token;
                var ret = await DeviceInfo.CheckAndGetDeviceInfoAsync(ContextGuid, DeviceInfo.spamSerialList, deviceDictionary2, serial, (short)termId, CTS76);

                // When the device cannot be resolved the error is returned, no acknowledgement is
                // sent and no event is recorded.
                if (ret.HasError)
                {
                    returnedSaveFuncInfo.AddReturnedValue(ret, ReturnedState.none);
                    return returnedSaveFuncInfo;
                }
                DeviceInfo device = ret.value;
                var idTerafic = GetIdTerafic(e.attendStatus);
                var logTime = e.TimeLog;
                // The device user ID is narrowed to int to serve as the person number.
                var personNo = (int)e.userID;
                sb.AppendLine($"line 88 in {DateTime.Now}=> logtime{logTime},personNo:{personNo}");
                var savedLogInfo = await SaveTaradodAsync(sb, personNo, idTerafic, logTime, device);
                // A null result, which SaveTaradodAsync returns when saving throws, counts as
                // nothing saved and takes the else branch.
                if (savedLogInfo?.CountSavedLogs > 0)
                {
                    // ack
                    await ((SybenixTcpClientConnection)sender).SendReplyAsync(true, e.transId);

                    var person = await Person.GetbyDeviceIdPersonNoAsync(ContextGuid, (int)device.Id, personNo, CTS76);
                    var devicePersonName = person?.FullName;
                    // The person and device names go through FixForTelegram with "_" before being
                    // placed in the message, and the time is shown as a Shamsi date.
                    string message = " دریافت تردد از : " + PacketParser.Text.FixForTelegram(devicePersonName, "_") + "\r\n زمان: " + PacketParser.Calendar.ToShamsiDateTime(logTime) + "\r\n دستگاه: " + ((device == null ? null : PacketParser.Text.FixForTelegram(device.DeviceName, "_")) ?? " ");
                    Utility.MessageBoxShowByNotif(false, NotificationEnum.Information, message, "", (short)3);
                }
                else
                {
                    // ack
                    await ((SybenixTcpClientConnection)sender).SendReplyAsync(true, e.transId); // because saving is not successful then we should send acknowledgment to remove queue of this log.
                }
                // Reached in both branches, so the event is recorded for saved and unsaved logs
                // alike.
                DeviceEventsEntity.SaveEventMessage(WebAttendanceDeviceInfo.DetectDeviceType(e.termType).ToString(), termId, serial, e.transId.ToString(), logTime, personNo, "taradodLog");
                serial = null; sb = null; CTS76 = default; device = null;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
            return returnedSaveFuncInfo;
        }

        /// <summary>
        /// Wraps one log into a single-item DeviceLogOnPerson list and saves it with the shared
        /// token. It returns null if anything throws, after logging through WebErrorLog.
        /// </summary>
        private static async Task<SaveLogonPersonelResult> SaveTaradodAsync(StringBuilder sb, int personNo, int idTerafic, DateTime logTime, DeviceInfo device)
        {
            sb.AppendLine($"in {DateTime.Now} method saveTaradod line 130");
            SaveLogonPersonelResult savedLogInfo = null;
            try
            {
                // Seconds and milliseconds are dropped and Kind becomes Unspecified, e.g. 08:15:47
                // is stored as 08:15:00.
                DateTime serverTime = new DateTime(logTime.Year, logTime.Month, logTime.Day, logTime.Hour, logTime.Minute, 0);
                var model = new List<DeviceLogOnPerson>()
                {
                    new DeviceLogOnPerson(ContextGuid)
                    {
                        PersonNo= personNo,
                        DeviceNo=(int)device.DeviceNo,
                        IoMode=(short)idTerafic,
                        DateTimeLogM =serverTime
                    }
                };
                // Overlapping saves share this one source, which is cancelled only by Dispose,
                // so a save still in flight is not cancelled by the next log.
                var cToken = (TokenSourceCalcTaradods ??= new CancellationTokenSource()).Token;
                savedLogInfo = await LogOnPersonel.SaveTaradodsNewAsync(ContextGuid, "EbioRealTimeProcess.OnTimeLogAsync", EnSystem.WebAdmin, sb, model, cToken, device);              
            }
            catch (Exception exception)
            {
                // savedLogInfo is still null here, which the caller treats as nothing saved.
                WebErrorLog.ErrorLogInstance.StartLog(exception);
            }
            return savedLogInfo;
        }
        /// <summary>
        /// Alarm events are ignored: no reply is sent to the device and an empty result is
        /// returned.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> OnAlarmLogAsync(object sender, AlarmEventArgs e)
        {
            return Task.FromResult(new ReturnedSaveFuncInfo());
        }

        /// <summary>
        /// Answers a keep-alive from a known device with "KeptAlive" and records the ping. An
        /// unresolved device gets no reply and its error is returned.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> OnPingAsync(object sender, PingEventLog e)
        {
            ReturnedSaveFuncInfo retValue = new ReturnedSaveFuncInfo();
            try
            {
                TokenPing?.Cancel();
                TokenPing = new CancellationTokenSource();
                var CTS163 = TokenPing.Token;
                var ret = await DeviceInfo.CheckAndGetDeviceInfoAsync(ContextGuid, DeviceInfo.spamSerialList, deviceDictionary2, e.serialNumber, (short)e.termId, CTS163);
                if (ret.HasError)
                {
                    retValue.AddError(ret.ErrorMessage);
                    return retValue;
                }
                ((EbioTcpClientConnection)sender).SendReplyAsync("KeptAlive", (long)e.transId);

                // Pings carry no person, so 0 is recorded as the person number.
                DeviceEventsEntity.SaveEventMessage(WebAttendanceDeviceInfo.DetectDeviceType(e.termType).ToString(), e.termId, e.serialNumber, e.transId.ToString(), e.pingTime, 0, "KeptAlive");
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                retValue.AddReturnedValue(exception);
            }
            return retValue;
        }

        /// <summary>
        /// Acknowledges an admin log with "UploadedLog" and records it without any device lookup.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> OnAdminLogAsync(object sender, AdminLogEventArgs e)
        {
            ReturnedSaveFuncInfo retValue = new ReturnedSaveFuncInfo();
            try
            {
                await ((EbioTcpClientConnection)sender).SendReplyAsync("UploadedLog", (long)e.transId);

                DeviceEventsEntity.SaveEventMessage(WebAttendanceDeviceInfo.DetectDeviceType(e.termType).ToString(), e.transId, e.serialNumber, e.transId.ToString(), e.Logtime, e.userID, "AdminLog");
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                retValue.AddReturnedValue(exception);
            }
            return retValue;
        }
        /// <summary>
        /// Cancels and disposes all four sources and drops the server dictionary. Because of the
        /// null-conditional calls in Start and Stop, servers are detached and disposed only if Stop
        /// runs before this, and later handler calls recreate the sources they need.
        /// </summary>
        public static void Dispose()
        {
            try
            {
                TokenPing?.Cancel();
                TokenPing?.Dispose();
                TokenPing = null;

                TokenGetAndCheckDevice?.Cancel();
                TokenGetAndCheckDevice?.Dispose();
                TokenGetAndCheckDevice = null;

                _tokenSourceCalcTaradods?.Cancel();
                _tokenSourceCalcTaradods?.Dispose();
                _tokenSourceCalcTaradods = null;

                TokenSourceCalcTaradods?.Cancel();
                TokenSourceCalcTaradods?.Dispose();
                TokenSourceCalcTaradods = null;

                _dicEbioServers = null;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Stores the context and, for each port, gets a server from EbioServerInstanceHolder and
        /// attaches the four handlers. A null or empty port list does nothing.
        /// </summary>
        internal static void Start(string contextGuid, List<int> ebioPorts)
        {
            try
            {
                ContextGuid = contextGuid;
                if (ebioPorts != null && ebioPorts.Any())
                {
                    foreach (var port in ebioPorts)
                    {
                        var ebioServer = new EbioServerInstanceHolder().GetInstance(port, Log.Logger);
                        ebioServer.AdminLog += OnAdminLogAsync;
                        ebioServer.TimeLog += OnTimeLogAsync;
                        ebioServer.AlarmLog += OnAlarmLogAsync;
                        ebioServer.PingLog += OnPingAsync;
                        // For a duplicate port TryAdd keeps the first entry and returns false, so
                        // Stop reaches only that first server. After Dispose nothing is stored.
                        _dicEbioServers?.TryAdd(port, ebioServer);
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Detaches the handlers from each listed port's server, disposes it and removes it from
        /// the dictionary. Ports with no stored server are skipped.
        /// </summary>
        internal static void Stop(List<int> ebioPorts)
        {
            try
            {
                if (ebioPorts != null && ebioPorts.Any())
                {
                    foreach (var port in ebioPorts)
                    {
                        EbioServer ebioServer = null;
                        _dicEbioServers?.TryGetValue(port, out ebioServer);
                        if (ebioServer != null)
                        {
                            ebioServer.AdminLog -= OnAdminLogAsync;
                            ebioServer.TimeLog -= OnTimeLogAsync;
                            ebioServer.AlarmLog -= OnAlarmLogAsync;
                            ebioServer.PingLog -= OnPingAsync;
                            // Disposed before removal, so a server is dropped from the dictionary
                            // only after its handlers are detached and it is disposed.
                            ebioServer.Dispose();
                            _dicEbioServers.TryRemove(port, out ebioServer);
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
    }
}
