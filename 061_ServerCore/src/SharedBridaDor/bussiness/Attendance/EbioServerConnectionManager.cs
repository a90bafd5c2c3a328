/*
 * Handles the events raised by Ebio attendance-device connections: keep-alive pings, attendance
 * time logs, alarm logs and admin logs. Each log handler resolves the device record through
 * GetOrSave, builds an entity from the event, and validates and saves it through the
 * Initializer.Dal repositories. It then replies to the device with "UploadedLog" and the event's
 * id, and posts a summary to the real-time monitoring bot in its finally block. Errors collect in
 * a result object and stop the handler at the first failure, while exceptions are logged and never
 * rethrown. Pings are throttled per serial number through a shared dictionary.
 */
using PacketParser;
using PacketParser.Assistance.Net;
using PacketParser.Assistance.Net.Ebio;
using PacketParser.BusinessLayer;
using PacketParser.Entities.Attendance;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using PacketParser.Entities;
using Server.Core.Assistance;
using Server.Core.Connection;
using Server.Core.Connection.Dal;
using Initializer = Server.Core.Connection.Dal.Initializer;

namespace SharedBridaDor.bussiness.Attendance
{
    public class EbioServerConnectionManager
    {
        
        /// <summary>
        /// Shared instance; the _lastPingDictionary it holds is the state that throttles pings for
        /// every connection that routes through this instance.
        /// </summary>
        public static EbioServerConnectionManager instance { get; } = new EbioServerConnectionManager();

        #region AttendanceLog

        /// <summary>
        /// Records a device keep-alive and replies "KeptAlive", at most once per 30 seconds per
        /// serial. Example: a ping accepted at 10:00:00 is recorded, one at 10:00:20 is skipped (20
        /// &lt; 30) without touching the stored time, and one at 10:00:31 passes and becomes the
        /// new reference.
        /// </summary>
        public async Task EbioServer_PingLogAsync(object sender, PingEventLog e)
        {
            try
            {
                // An empty serial throws into the catch below, so it is logged and the device gets
                // no reply.
                if (string.IsNullOrEmpty(e.serialNumber))
                    throw new ArgumentException("SerialNumber is not valid!");


                if (_lastPingDictionary.TryGetValue(e.serialNumber, out var last))
                {
                    if ((DateTime.Now - last).TotalSeconds < 30)
                    {
                        return;
                    }

                    // The timestamp is refreshed only for accepted pings, so the window is
                    // measured from the last ping that reached the database.
                    _lastPingDictionary[e.serialNumber] = DateTime.Now;
                }
                else
                {
                    // If a concurrent ping for the same new serial added the key first, TryAdd
                    // keeps that value and this call still goes on to update and reply.
                    _lastPingDictionary.TryAdd(e.serialNumber, DateTime.Now);
                }



                // The database update comes before the reply, so if it throws the device receives
                // no "KeptAlive".
                await Initializer.Dal.AttendanceDeviceInfoRepository.UpdateLastPing(e.serialNumber);
                // The sender must be an EbioTcpClientConnection; any other type throws here and is
                // only logged.
                await ((EbioTcpClientConnection)sender).SendReplyAsync("KeptAlive", (long)e.transId);


            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
        }

        /// <summary>
        /// Maps serial number to the time of its last accepted ping; the shown code adds and
        /// overwrites entries but never removes them.
        /// </summary>
        public ConcurrentDictionary<string, DateTime> _lastPingDictionary = new ConcurrentDictionary<string, DateTime>();

        /// <summary>
        /// Stores one attendance time log: device lookup, entity build, validation, save, then the
        /// device reply and the push to online clients running together.
        /// </summary>
        public async Task EbioServer_TimeLogAsync(object sender, TimeLogEventLog e)
        {
            // These start as empty objects so the finally block can build its supporter message
            // even when the handler stops early.
            var webAttendance = new WebAttendanceLogOnPerson();
            var webAttendanceDeviceInfoRsult = new ReturnedSaveFuncInfoWithValue<WebAttendanceDeviceInfo>();
            var result = new ReturnedSaveFuncInfoWithValue<Guid>();
            // The same guid goes to the opening announcement and the final summary so the two bot
            // messages are linked.
            var guid = Guid.NewGuid();
            // The cast and the monitor are created before the try, so a sender of the wrong type
            // throws to the caller instead of being logged.
            var ebioTcpClientConnection = ((EbioTcpClientConnection) sender);

            using JaegerMonitor _ = new JaegerMonitor("EbioServer_TimeLogAsync");
            
            try
            {
                {
                    // Sent before any lookup so every incoming log is announced, with placeholder
                    // text when the serial is null.
                    PacketParser.Entities.WebTelegramMessage
                        .GetAttendanceRealTimeMonitoring_bot()
                        .Sent2web(
                            $"یک تردد جدید برای سرور از نوع Ebio ارسال شد/Serial iS:{(e.serialNumber ?? "Serial Not Valid")} / ReciveTime :{e.TimeLog}",
                            guid);
                }

                webAttendanceDeviceInfoRsult = await Initializer.Dal.AttendanceDeviceInfoRepository.GetOrSave(e.termType,
                    e.serialNumber, e.termId, ebioTcpClientConnection?.Port.ToString());

                // Merging the lookup result into result lets HasError reflect it; each later step
                // is merged the same way and checked before going on.
                await result.AddReturnedValueAsync(webAttendanceDeviceInfoRsult);

                if (result.HasError)
                    return;

                {
                    // ActionInt is derived from the attendance status, and the entity gets its own
                    // Guid, separate from the message guid.
                    webAttendance = new WebAttendanceLogOnPerson
                    {
                        AntiPassv = e.antipassStatus,
                        DoorId = e.doorID,
                        AttendanceStatus = e.attendStatus,
                        JobCode = e.jobCode,
                        LogTime = e.TimeLog,
                        Photo = e.photo,
                        UserId = e.userID,
                        VerifyMode = e.verifyMode,
                        TransactionId = (int)e.transId,
                        Modified = DateTime.Now,
                        IpAddress = ebioTcpClientConnection.Ip.ToString(),
                        PartitionId = 1,
                        Guid = Guid.NewGuid(),
                        DeviceGuid = webAttendanceDeviceInfoRsult.value.Guid,
                        TerminalID = webAttendanceDeviceInfoRsult.value.TerminalId,
                        ActionInt = WebAttendanceLogOnPerson.SetActionInt(e.attendStatus)
                    };

                    webAttendance.DeviceInfo = webAttendanceDeviceInfoRsult.value ?? new();
                }
                {
                    // Validation uses the transaction id and runs before saving, so a rejected log
                    // is neither stored nor acknowledged to the device.
                    await result.AddReturnedValueAsync(webAttendance.CheckValidtion((int)e.transId));
                    if (result.HasError)
                        return;
                    var res = await Initializer.Dal.AttendaceLogOnPersonRepository.SaveAsync(webAttendance);
                    await result.AddReturnedValueAsync(res);
                    if (result.HasError)
                        return;

                    // The push to online clients is started before the reply so both run at once.
                    var acc = ClsAttendaceLogOnPerson.Send2ClientOnlineAsync(webAttendance,
                        webAttendanceDeviceInfoRsult.value);
                    // If either task fails, WhenAll throws into the catch and the push result is
                    // never merged into result.
                    await Task.WhenAll(ebioTcpClientConnection.SendReplyAsync("UploadedLog", e.transId), acc);
                    // Awaiting acc again only reads the value of a task that has already
                    // completed.
                    res = await acc;
                    result.AddReturnedValue(res);
                }
            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
            finally
            {
                // Runs on every path, including the early returns, so the summary always reports
                // the final state of result.
                PacketParser.Entities.WebTelegramMessage
                    .GetAttendanceRealTimeMonitoring_bot()
                    .Sent2web(ClsAttendaceLogOnPerson.CreateMessageToSupporter(webAttendance,
                            webAttendanceDeviceInfoRsult?.value, result),
                        guid);
            }

        }

        /// <summary>
        /// Stores one alarm log, replies to the device, then forwards the alarm to client
        /// connections in the same department.
        /// </summary>
        public async Task EbioServer_AlarmLogAsync(object sender, AlarmEventArgs e)
        {
            var webAttendanceDeviceInfoRsult = new ReturnedSaveFuncInfoWithValue<WebAttendanceDeviceInfo>();
            var result = new ReturnedSaveFuncInfo();
            var ebioTcpClientConnection = ((EbioTcpClientConnection)sender);
            var webAttendance = new WebAttendanceLogOnAlarm();
            // Stays 0 if GetOrSave throws, and becomes -1 when the lookup returns no device, so
            // the summary tag tells these cases apart.
            short depIdValue = 0;

            using JaegerMonitor _ = new JaegerMonitor("EbioServer_AlarmLogAsync");

            try
            {
                #region Generate and Save WebAttendanceLogOnAlarm
                {
                    webAttendanceDeviceInfoRsult = await Initializer.Dal.AttendanceDeviceInfoRepository.GetOrSave(e.termType,
                        e.serialNumber, e.termId, ebioTcpClientConnection.Port.ToString());
                    depIdValue = webAttendanceDeviceInfoRsult?.value?.DepId ?? -1;

                    await result.AddReturnedValueAsync(webAttendanceDeviceInfoRsult);

                    if (result.HasError) return;

                    {
                        // The terminal id serves as the transaction id here, for the entity, its
                        // validation and the device reply alike.
                        webAttendance = new WebAttendanceLogOnAlarm
                        {
                            DoorId = e.doorID,
                            LogTime = e.TimeLog,
                            AlarmType = e.alarmType,
                            DeviceGuid = webAttendanceDeviceInfoRsult.value.Guid,
                            UserId = e.userID,
                            Guid = Guid.NewGuid(),
                            Modified = DateTime.Now,
                            IpAddress = ebioTcpClientConnection.Ip.ToString(),
                            PartitionId = 1,
                            TransactionId = e.termId
                        };
                    }

                    await result.AddReturnedValueAsync(webAttendance.CheckValidtion(e.termId));
                    if (result.HasError) return;

                    var resSave = await Initializer.Dal.AttendaceLogOnAlarmRepository.SaveAsync(webAttendance);

                    await result.AddReturnedValueAsync(resSave);

                    if (result.HasError)
                        return;

                    // The device is acknowledged after the save and before the forwarding, so
                    // forwarding problems do not affect the acknowledgement.
                    await ebioTcpClientConnection.SendReplyAsync("UploadedLog", e.termId);

                    //تا اینجا رویداد تردد های آلارم شده تکمیل شده است

                    #region Logic for send messages to some attendanceSystem that required

                    #region find by department

                    {
                        // The Where is lazy and is evaluated once by Any and again by the foreach.
                        var lisConnectionData = ConnectionManager.Instance.GetAllConnectionsData()?.Where(p =>
                            p.DepId == webAttendanceDeviceInfoRsult.value.DepId);

                        if (lisConnectionData != null && lisConnectionData.Any())
                        {
                            // The response packet is built once and reused for every matching
                            // connection.
                            var packetsRes = PacketParser.Entities.Attendance.WebAttendanceLogOnAlarm
                                .GenerateReadResponse(new List<WebAttendanceLogOnAlarm>() { webAttendance });
                            foreach (var clsConnectionData in lisConnectionData)
                            {
                                // Only live connections whose source is ClientClient receive the
                                // alarm; null or disposed entries are skipped.
                                if (clsConnectionData is null || clsConnectionData.IsDisposed ||
                                    clsConnectionData.Source != ENSource.ClientClient)
                                    continue;


                                // Not awaited, so the loop does not wait for each send to finish.
                                clsConnectionData.SendPacketAsync(packetsRes, Priority.MediumImmadiate);

                            }
                        }
                    }

                    #endregion

                    #endregion
                }
                #endregion


            }
            catch (Exception exception)
            {
                WebErrorLog.Instance.StartLog(exception);
            }
            finally
            {

                // The summary holds a department tag, a success or error line, then the serial,
                // the department and the action.
                var message = new StringBuilder(100000);

                message.AppendLine($"#DepId_{depIdValue}");

                #region Message Check
                if (result.HasError)
                {
                    // The error text comes from whichever step first set HasError.
                    string errorMessage = await result.GetErrorMessageAsync();
                    message.AppendLine($"❌{errorMessage}❌");
                }
                else
                {
                    message.AppendLine("✅ " + "ثبت موفق عملیات آلارم".FixForTelegram());
                }
                #endregion

                message.AppendLine($"SerialNumber: {webAttendanceDeviceInfoRsult?.value?.SerialId}");
                message.AppendLine($"DepartmantId: {webAttendanceDeviceInfoRsult?.value?.DepId}//{webAttendanceDeviceInfoRsult?.value?.DepName?.FixForTelegram()}");
                message.AppendLine($"Action: {"alarm".FixForTelegram()}");

                // No guid is passed here, unlike the time-log summary.
                PacketParser.Entities.WebTelegramMessage.GetAttendanceRealTimeMonitoring_bot()
                    .Sent2web(message.ToString());
            }

        }

        /// <summary>
        /// Stores one admin log and replies to the device; there is no validation step between
        /// building and saving.
        /// </summary>
        public async Task EbioServer_AdminLogAsync(object sender, AdminLogEventArgs e)
        {
            var result = new ReturnedSaveFuncInfo();
            var ebioTcpClientConnection = ((EbioTcpClientConnection)sender);

            var webAttendanceDeviceInfoRsult = new ReturnedSaveFuncInfoWithValue<WebAttendanceDeviceInfo>();

            var webAttendanceLogOnAdmin = new WebAttendanceLogOnAdmin();

            // Starts at -1 so the summary shows -1 whether the lookup threw or returned no device.
            short depIdValue = -1;

            try
            {
                webAttendanceDeviceInfoRsult = await Initializer.Dal.AttendanceDeviceInfoRepository.GetOrSave(e.termType,
                    e.serialNumber, e.termId, ebioTcpClientConnection?.Port.ToString());
                depIdValue = webAttendanceDeviceInfoRsult?.value?.DepId ?? -1;

                await result.AddReturnedValueAsync(webAttendanceDeviceInfoRsult);

                if (result.HasError)
                    return;

                webAttendanceLogOnAdmin = new WebAttendanceLogOnAdmin()
                {
                    LogTime = e.Logtime,
                    Result = e.result,
                    Action = e.action,
                    AdminId = e.adminID,
                    UserId = e.userID,
                    Guid = Guid.NewGuid(),
                    Modified = DateTime.Now,
                    IpAddress = ebioTcpClientConnection.Ip.ToString(),
                    PartitionId = 1,
                    DeviceGuid = webAttendanceDeviceInfoRsult.value.Guid,
                    TransactionId = e.transId
                };

                // resSave refers to the same object as result, so merging the save outcome into it
                // is what makes result.HasError see a failed save.
                var resSave = result;
                var DBSave = await Initializer.Dal.AttendaceLogOnAdminRepository.SaveAsync(webAttendanceLogOnAdmin);

                await resSave.AddReturnedValueAsync(DBSave);

                if (result.HasError)
                    return;

                // Reached only after a successful save, using the event's transaction id.
                await ebioTcpClientConnection.SendReplyAsync("UploadedLog", e.transId);
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
            finally
            {

                #region Logic for send messages to some attendanceSystem that required

                var message = new StringBuilder(100000);

                message.AppendLine($"#DepId_{depIdValue}");
                #region Message Check
                if (result.HasError)
                {
                    string errorMessage = await result.GetErrorMessageAsync();
                    message.AppendLine($"❌{errorMessage}❌");
                }
                else
                {
                    message.AppendLine("✅ " + "ثبت موفق عملیات مدیریتی".FixForTelegram());
                }
                #endregion

                message.AppendLine($"SerialNumber: {webAttendanceDeviceInfoRsult?.value?.SerialId}");
                message.AppendLine($"DepartmantId: {webAttendanceDeviceInfoRsult?.value?.DepId}//{webAttendanceDeviceInfoRsult?.value?.DepName?.FixForTelegram()}");
                // If the handler stopped before the entity was built, the action comes from the
                // empty default entity.
                message.AppendLine($"Action: {webAttendanceLogOnAdmin?.Action?.FixForTelegram()}");

                PacketParser.Entities.WebTelegramMessage.GetAttendanceRealTimeMonitoring_bot()
                    .Sent2web(message.ToString());

                #endregion
            }
        }
        #endregion
    }
}
