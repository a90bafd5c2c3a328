/*
 * Receives logs from attendance terminals through a LogServer on a port, which calls back into
 * this class for time logs, admin logs, alarms and pings. Time and admin logs look up or create
 * the device record from the terminal type, serial, ID and remote port. They then build a log
 * record, validate it and save it. Only after a successful save is "UploadedLog" sent back to the
 * terminal, and time logs are then also forwarded to online clients. Pings are throttled per
 * serial number through a shared dictionary. Errors are gathered into the returned result object
 * rather than thrown.
 */
using Newtonsoft.Json.Linq;
using Nito.AsyncEx;
using PacketParser;
using PacketParser.Attendance;
using PacketParser.BusinessLayer;
using PacketParser.Client;
using PacketParser.Connection;
using PacketParser.Entities;
using PacketParser.Entities.ActivationPackets;
using PacketParser.Entities.Attendance;
using PacketParser.Models.ActivationApi;
using Serilog;
using ServerHub.Dal;
using System;
using System.Collections.Concurrent;
using System.Text;
using System.Threading.Tasks;

namespace ServerHub.Attendance.Ebio
{
    public class EbioServer
    {

        public Task InitializeAsync(ushort portNumber)
        {
            try
            {
                using JaegerMonitor monitor = new JaegerMonitor();
                // The four handler methods below are passed to LogServer as its callbacks for this
                // port. Both paths return a completed task, and a startup failure only goes to the
                // error log.
                var srv = new LogServer(portNumber, OnTimeLogAsync, OnAdminLogAsync, OnAlarmLogAsync, OnPing);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return Task.CompletedTask;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The result carries a Guid value, which is used afterwards to confirm that the saved
        /// record is the one built here.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> OnTimeLogAsync(string terminalType, int terminalID, string serialNumber, int transactionID, DateTime logTime
               , long userID, int doorID, string attendanceStatus, string verifyMode, int jobCode, string antipass, byte[] photo, TerminalEbio terminal)
        {
            var telegramMessageGuid = Guid.NewGuid();
            var ret = new ReturnedSaveFuncInfoWithValue<Guid>();
            var device = new ReturnedSaveFuncInfoWithValue<WebAttendanceDeviceInfo>();
            WebAttendanceLogOnPerson attRecord = new WebAttendanceLogOnPerson();
            using JaegerMonitor monitor = new JaegerMonitor();

            try
            {
                short depId = 0;
                // When the terminal is already disposed, nothing is looked up or saved and only an
                // information message is added.
                if (!terminal.m_Disposed)
                {
                    var iprf = terminal.m_Client.Client.RemoteEndPoint.ToString().Split(':');
                    device = await Dal.Initializer.Dal.AttendanceDeviceInfoRepository.GetOrSave(terminalType, serialNumber, terminalID, iprf[1]);
                    // The record is built only when merging the device lookup into ret reports no
                    // error.
                    if (!ret.AddReturnedValue(device).HasError)
                    {
                        // -1 marks a missing device or missing device value.
                        depId = device?.value?.DepId ?? -1;
                        attRecord = new WebAttendanceLogOnPerson
                        {
                            AntiPassv = antipass,
                            DoorId = doorID,
                            AttendanceStatus = attendanceStatus,
                            JobCode = jobCode,
                            LogTime = logTime,
                            Photo = photo,
                            UserId = userID,
                            VerifyMode = verifyMode,
                            TransactionId = transactionID,
                            Modified = logTime,
                            IpAddress = iprf[0],
                            PartitionId = 1,
                            Guid = Guid.NewGuid(),
                            DeviceGuid = device.value.Guid,
                            TerminalID = device.value.TerminalId,
                            ActionInt = WebAttendanceLogOnPerson.SetActionInt(attendanceStatus),
                            DeviceInfo = device.value ?? new WebAttendanceDeviceInfo()
                        };
                        // Validation against the transaction ID runs before any save, and a failed
                        // check skips saving and the reply.
                        if (!ret.AddReturnedValue(attRecord.CheckValidtion(transactionID)).HasError)
                        {
                            ret.AddReturnedValue(await Dal.Initializer.Dal.AttendaceLogOnPersonRepository.SaveAsync(attRecord));
                            // The save counts as successful only when the Guid that SaveAsync puts
                            // into ret equals the record's own Guid and no error was collected.
                            if (attRecord.Guid == ret.value && !ret.HasError)
                            {
                                // Forwarding to online clients happens only when the "UploadedLog"
                                // reply to the terminal reports success.
                                if (terminal.SendReply("UploadedLog", transactionID)) ret.AddReturnedValue(await ClsAttendaceLogOnPerson.Send2ClientOnlineAsync(attRecord, device.value));
                            }
                        }

                    }

                }
                else ret.AddInformation("Terminal Has Disposed");
            }
            catch (ObjectDisposedException obe)
            {
                // A terminal closed mid-processing is recorded in the result without an entry in
                // the error log.
                ret.AddReturnedValue(obe);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {


            }
            return ret;

        }

        /// <summary>
        /// Unlike time logs, there is no disposed check, and a device lookup error does not stop
        /// the record from being built. The save also blocks through AsyncContext.Run, and nothing
        /// is forwarded to clients.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> OnAdminLogAsync(string terminalType, int terminalID, string serialNumber, int transactionID, DateTime logTime,
                 long adminID, long userID, string action, int result, TerminalEbio terminal)
        {
            var ret = new ReturnedSaveFuncInfo();
            short depId = 0;
            var device = new ReturnedSaveFuncInfoWithValue<WebAttendanceDeviceInfo>();
           

            var attRecord = new WebAttendanceLogOnAdmin();
            try
            {
                using JaegerMonitor monitor = new JaegerMonitor();
                var iprf = terminal.m_Client.Client.RemoteEndPoint.ToString().Split(':');
                device = await Dal.Initializer.Dal.AttendanceDeviceInfoRepository.GetOrSave(terminalType, serialNumber, terminalID, iprf[1]);
                depId = device?.value?.DepId ?? -1;
                ret.AddReturnedValue(device);
                attRecord = new WebAttendanceLogOnAdmin
                {
                    LogTime = logTime,
                    Result = result,
                    Action = action,
                    AdminId = adminID,
                    UserId = userID,
                    Guid = Guid.NewGuid(),
                    Modified = logTime,
                    IpAddress = iprf[0],
                    PartitionId = 1,
                    DeviceGuid = device.value.Guid,
                    TransactionId = transactionID
                };
                if (!ret.AddReturnedValue(attRecord.CheckValidtion(transactionID)).HasError)
                {
                    ret.AddReturnedValue(AsyncContext.Run(() => Dal.Initializer.Dal.AttendaceLogOnAdminRepository.SaveAsync(attRecord)));
                    // The terminal is acknowledged only when no error was collected, so an
                    // unacknowledged log can be sent again by the device.
                    if (!ret.HasError) terminal.SendReply("UploadedLog", transactionID);
                }
            }
            catch (Exception ex)
            {

                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Builds a Telegram-style summary of the outcome: a department hashtag, an error
                // or success line, the serial, the department and the action. Free text is passed
                // through FixForTelegram.
                StringBuilder sb = new StringBuilder();
               
                sb.AppendLine($"#DepId_{depId}");
                if (ret.HasError) sb.AppendLine($"❌{ret.ErrorMessage}❌"); else sb.AppendLine($@"✅ {"ثبت موفق عملیات مدیریتی".FixForTelegram()}");
                sb.AppendLine($"SerialNumber: {device?.value?.SerialId}");
                sb.AppendLine($"DepartmantId: {device?.value?.DepId}//{device?.value?.DepName?.FixForTelegram()}");
               
                sb.AppendLine($"Action: {attRecord?.Action?.FixForTelegram()}");

               
            }

            return ret;
        }

        public async Task<ReturnedSaveFuncInfo> OnAlarmLogAsync(string terminalType, int terminalID, string serialNumber, int transactionID,
                DateTime logTime, long userID, int doorID, string alarmType, TerminalEbio terminal)
        {
            var ret = new ReturnedSaveFuncInfo();
            using JaegerMonitor monitor = new JaegerMonitor();
            return ret;
        }

        /// <summary>
        /// Maps each serial number to the local time of its last recorded ping. It is concurrent
        /// because ping callbacks for different terminals can run at the same time.
        /// </summary>
        public ConcurrentDictionary<string, DateTime> _lastPingDictionary = new ConcurrentDictionary<string, DateTime>();

    

        public void OnPing(string terminalType, int terminalID, string serialNumber, int transactionID, DateTime timeLive, TerminalEbio terminal)
        {
            // Thrown before the try block, so an empty serial gets no "KeptAlive" reply and the
            // exception reaches the caller.
            if (string.IsNullOrEmpty(serialNumber)) throw new ArgumentException("SerialNumber is not valid!");
            try
            {
                if (_lastPingDictionary.TryGetValue(serialNumber, out DateTime dateTime))
                {
                    // Example: a ping stored at 10:00:00 makes a ping at 10:00:20 (20 s later)
                    // return early, while one at 10:00:31 updates the store. The finally block
                    // still replies in both cases.
                    if ((DateTime.Now - dateTime).TotalSeconds < 30)
                        return;
                }
                // The time is stored before UpdateLastPing, so a failing update still suppresses
                // further updates for 30 seconds.
                _lastPingDictionary[serialNumber] = DateTime.Now;
                Dal.Initializer.Dal.AttendanceDeviceInfoRepository.UpdateLastPing(serialNumber);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            finally
            {
                try
                {
                    // This runs even after the early return or an error. It has its own try block,
                    // so a failed reply is only logged with the serial.
                    terminal.SendReply("KeptAlive", transactionID);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Serial:" + serialNumber);
                }
            }
        }


    }

}
