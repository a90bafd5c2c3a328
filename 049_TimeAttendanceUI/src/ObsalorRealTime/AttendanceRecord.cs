/*
 * Holds one attendance event received from a device and carries it through saving. Device handlers
 * post records into the shared static _bufferBlock, and SaveAsync drains that block one record at
 * a time. Each record goes to SaveLogAsync, which writes a per-device text log, resolves the
 * device, stores the entry, raises notifications, records a device event and retries on failure.
 * SaveLogAsync then completes the record's SaveResult so a caller can await the outcome. Dispose
 * cancels the shared token and drops the buffer reference.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using TimeAttendanceDAL;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Utility;

namespace TimeAttendanceUI.ObsalorRealTime
{
    public partial class AttendanceRecord
    {
        public string deviceType { get; set; }
        public int deviceNo { get; set; }
        /// <summary>
        /// در 587 و 566 مقدار 111111111111 است و در ساخت قرب منتسب است
        /// </summary>
        public string serialNumber { get; set; }
        public long transId { get; set; }
        public DateTime logTime { get; set; }
        public int personNo { get; set; }
        public string ioMode { get; set; }
        public string deviceIp { get; set; }
        public int devicePort { get; set; }
        /// <summary>
        /// Json.NET serialization of the record skips this property, so the control object that
        /// raised the event is left out of the JSON.
        /// </summary>
        [JsonIgnore]
        public object Sender { get; internal set; }
        public int VerifyMode { get; internal set; }

        /// <summary>
        /// Completed by SaveLogAsync with the outcome of the last save attempt; a producer that
        /// keeps the record can await its Task.
        /// </summary>
        [JsonIgnore]
        public TaskCompletionSource<ReturnedSaveFuncInfo> SaveResult { get; private set; } =
            new TaskCompletionSource<ReturnedSaveFuncInfo>();

        public string ContextGuid { get; private set; }
        [JsonIgnore]
        internal static BufferBlock<AttendanceRecord> _bufferBlock;
        [JsonIgnore]

        private static CancellationTokenSource _saveToken;

        public AttendanceRecord()
        {
        }

        private async Task SaveAsync(CancellationToken token)
        {
            try
            {
                while (!token.IsCancellationRequested)
                {
                    try
                    {
                        // When the token is cancelled, ReceiveAsync throws
                        // OperationCanceledException. The inner catch logs it, and the loop test
                        // then sees the cancelled token and exits. Any other failure is logged and
                        // the loop moves on, so one bad record does not stop consumption.
                        var nextWriteFileInfo = await _bufferBlock.ReceiveAsync(token);
                        await SaveLogAsync(nextWriteFileInfo, token);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Saves one record and returns a ReturnedSaveFuncInfo whose errors mark failure; tryCount
        /// bounds how many retries follow a failure.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> SaveLogAsync(AttendanceRecord nextRecord,
            CancellationToken token, int tryCount = 10)
        {
            var currentReturn = new ReturnedSaveFuncInfo();
            var sbReport = new StringBuilder();
            PacketParser.Entities.JaegerMonitor Jaeger = new JaegerMonitor(nameof(SaveLogAsync));
            try
            {
                try
                {
                    // Appends the record's JSON to logRealTimeDevice{deviceNo}.txt in the working
                    // directory. A failure here is only logged and the save continues.
                    var fileName = Path.Combine(".", $"logRealTimeDevice{nextRecord.deviceNo}.txt");
                    var fileContent =
                    $"\r\n___________________________________\r\n{DateTime.Now}\r\n" +
                    $"{nextRecord.ToStringJson()}";
                    File.AppendAllText(fileName, fileContent);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }

                var retGetDevice =
                    await DeviceInfo.CheckAndGetDeviceInfoAsync(nextRecord.ContextGuid,
                    nextRecord.serialNumber, (short)nextRecord.deviceNo, token);
                // Returning here leaves the method before the retry block and the SaveResult
                // completion at its end.
                if (retGetDevice.HasError)
                {
                    currentReturn.AddReturnedValue(retGetDevice);
                    return currentReturn;
                }
                var deviceInfo = retGetDevice.value;
                // An unknown device is logged and returns an empty result with no error, so this
                // case is not retried.
                if (deviceInfo == null)
                {
                    Log.Error($"دستگاهی با شماره سریال {nextRecord.serialNumber} و یا شناسه دستگاه {nextRecord.deviceNo} در سیستم یافت نشد. لذا تردد ثبت نخواهد شد");
                    return currentReturn;
                }

                /*
                 * ممکن است به مشکل بر بخورد که در دستگاه شماره ای را تغییر داده باشند
                 * 
                 *  در این صورت این نام را بگذاریم و پیام را نشان بدهیم تا همین بخش اصلاح شود
                 */
                if (deviceInfo.Id != nextRecord.deviceNo)
                {
                    var fileName = Path.Combine(".", $"ErrorGetDevice{nextRecord.deviceNo}.txt");
                    var fileContent =
                    $"\r\n------------------------------\r\n deviceNo from device({deviceInfo.Id})<>{nextRecord.deviceNo}\r\n-------------------\r\n" +
                    $"{nextRecord.ToStringJson()}\r\n" +
                    $" -------------------------\r\n" +
                    $"{deviceInfo.ToStringJson()}";
                    File.AppendAllText(fileName, fileContent);
                    throw new InvalidOperationException(fileContent);
                }

                // Drops the seconds: a log time of 09:42:14 is stored as 09:42:00.
                DateTime timeLog = new DateTime(nextRecord.logTime.Year, nextRecord.logTime.Month, nextRecord.logTime.Day
                                                                    , nextRecord.logTime.Hour, nextRecord.logTime.Minute, 0);
                int ioMode = 1;
                if (nextRecord.ioMode.ToLower() == "in")
                {
                    ioMode = 1;
                }
                var lstLog = new List<DeviceLogOnPerson>() { new DeviceLogOnPerson(nextRecord.ContextGuid)
                { PersonNo=nextRecord.personNo,DeviceNo=nextRecord.deviceNo,IoMode=ioMode,
                    DateTimeLogM =timeLog ,DeviceSerial=nextRecord.serialNumber} };

                var sum = await LogOnPersonel.SaveTaradodsNewAsync(nextRecord.ContextGuid,
                    nameof(AttendanceRecord) + "." + nameof(SaveLogAsync),
                    EnSystem.Attendance, sbReport, lstLog, token, deviceInfo);
                // Notifications are sent only when at least one log was actually saved.
                if (sum.CountSavedLogs > 0)
                {
                    var textResultSavedListLogs = $"سریال قفل:{JALLEDEX.LK.GetSerialNumber(Package.Hozoor).ToString().FixForTelegram()}" +
                    $" \r\nنسخه نرم افزار: {VersionManagment.AssemblyVersion3Num()}" +
                    $"\r\n  کد شخص: {nextRecord.personNo}\r\n" +
                    $" زمان: {nextRecord.logTime.ToShamsiDateTime()}\r\n" +
                    $" نوع تردد: {nextRecord.ioMode}" +
                    $"\r\n  دستگاه: {deviceInfo.DeviceName.FixForTelegram() ?? " "}";
                    Utility.MessageBoxShowByNotif(false, NotificationEnum.ReceiveTaradodd, textResultSavedListLogs, "", 3);
                    // Of the device types set by SybenixRealTimeProcess, only NP395 has its own
                    // case, which also calls SendTelegramMessageTaradods. NP587_N, NP587_O and
                    // 756PLUS take the default branch.
                    switch (nextRecord.deviceType)
                    {
                        case "NP587":
                            WebTelegramMessage.GetAttendanceRealTimeMonitoring_bot().Sent2web($"🔔5️⃣8️⃣7️⃣ {nextRecord.deviceType}\r\n" +
                                $"{DateTime.Now}\r\n" +
                                $" taradod is=>\r\n {textResultSavedListLogs}");
                            break;
                        case "NP566":
                            WebTelegramMessage.GetAttendanceRealTimeMonitoring_bot().Sent2web($"📣5️⃣6️⃣6️⃣ {nextRecord.deviceType}\r\n" +
                                $"{DateTime.Now}\r\n" +
                                $" taradod is=>\r\n {textResultSavedListLogs}");
                            break;
                        case "NP395":
                            WebTelegramMessage.GetAttendanceRealTimeMonitoring_bot().Sent2web($"📣3️⃣9️⃣5️⃣ {nextRecord.deviceType}\r\n" +
                                $"{DateTime.Now}\r\n" +
                                $" taradod is=>\r\n {textResultSavedListLogs}");
                            Utility.SendTelegramMessageTaradods(textResultSavedListLogs, JALLEDEX.LK.GetSerialNumber(Package.Hozoor));
                            break;

                        default:
                            WebTelegramMessage.GetAttendanceRealTimeMonitoring_bot().Sent2web($"📣📣📣 {nextRecord.deviceType}\r\n" +
                                $"{DateTime.Now}\r\n" +
                                $" taradod is=>\r\n {textResultSavedListLogs}");
                            break;
                    }
                }

                // The device event is saved whether or not a log was stored, but only if no
                // exception was thrown earlier in the attempt.
                var txtEvent = nextRecord.deviceType + " " + nextRecord.ioMode;
                DeviceEventsEntity.SaveEventMessage(txtEvent,
                            nextRecord.deviceNo, nextRecord.serialNumber, nextRecord.transId.ToString(), nextRecord.logTime,
                            nextRecord.personNo, "taradodLog");
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                currentReturn.AddReturnedValue(e);
            }
            // Each failed attempt waits a random 0 to 9999 ms and then recurses with one try
            // fewer. With the default of 10 that allows up to 11 attempts; the last one runs with
            // tryCount 0 and does not retry.
            if (currentReturn.HasError && tryCount > 0)//retry
            {
                await Task.Delay(new Random().Next(10000));
                currentReturn = await SaveLogAsync(nextRecord, token, --tryCount);
            }
            // The innermost attempt sets SaveResult first. The outer calls' TrySetResult then has
            // no effect, so awaiters get the result of the last attempt.
            nextRecord.SaveResult?.TrySetResult(currentReturn);
            return currentReturn;
        }

        /// <summary>
        /// Cancels and releases the shared token and clears the buffer reference; the
        /// null-conditional calls let a second Dispose run without error.
        /// </summary>
        public static void Dispose()
        {
            try
            {
                _saveToken?.Cancel();
                _saveToken?.Dispose();
                _saveToken = null;
                _bufferBlock = null;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
