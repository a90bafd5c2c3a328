/*
 * Converts attendance log-on records between device, web and SDK shapes through five Map overloads
 * on one shared instance. Each overload returns null for a null source. Otherwise it fills a
 * destination the caller passes in, or creates a new one, and copies fields one by one. Any
 * exception is caught inside the method and only logged, so the caller still gets the destination
 * back, possibly only partly filled. The first two overloads log through WebErrorLog and the other
 * three through Serilog.
 */
using PacketParser.Attendance.Entities;
using PacketParser.Attendance.SDK.LAN_VisibleLight;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using System;
using System.Threading;
using TimeAttendanceDAL.Dal.Taradod;

namespace TimeAttendanceDAL.Mapper
{
    internal class LogonPersonalMapper 
    {
        /// <summary>
        /// One instance serves every caller; the class holds no fields of its own.
        /// </summary>
        public static LogonPersonalMapper Instance { get; } = new LogonPersonalMapper();
        /// <summary>
        /// Turns a web log-on record into a device record. contextGuid reaches the result only
        /// through the constructor, so it has no effect when a destination is passed in.
        /// </summary>
        public DeviceLogOnPerson Map(string contextGuid, WebAttendanceLogOnPerson source, DeviceLogOnPerson destination = null)
        {
            try
            {
                if (source == null)
                {
                    // Assigning null here only changes the local parameter, so an object the
                    // caller passed in is left as it was.
                    destination = null;
                    return null;
                }
                if (destination == null)
                    destination = new DeviceLogOnPerson(contextGuid);

                destination.DateTimeLogM = source.LogTime;
                
                // UserId and ActionInt are narrowed by explicit casts, so their values must fit
                // int and short.
                destination.PersonNo = (int)source.UserId;
                destination.DeviceNo = source.TerminalID;
                destination.IdTraffic = (short)source.ActionInt;
                destination.Guid = source.Guid;
                // A missing DeviceInfo or serial becomes an empty string, which the check below
                // rejects.
                destination.DeviceSerial = source.DeviceInfo?.SerialIdString ?? "";
                // An empty serial shows a message box, then throws. The throw lands in this
                // method's own catch, so the caller still receives the destination with time,
                // person, device and traffic already set. Its serial is empty and its TerminalType
                // is unchanged.
                if (string.IsNullOrEmpty(destination.DeviceSerial))
                {
                    Utility.FarsiMessageBox.FMessageBox.Show("سریال دستگاه از سمت سرور خالی بود لطفا بررسی شود");
                    throw new Exception("device serial is not valid");
                }
                // TerminalType is overwritten only when the server supplied one, so a reused
                // destination keeps its earlier type otherwise.
                if (source.DeviceInfo?.TerminalType != null)
                {
                    destination.TerminalType = source.DeviceInfo.TerminalType;
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }

        /// <summary>
        /// Turns a device record back into a web record. Guid, serial and terminal type are not
        /// carried over. DoorId and TransactionId are reset to 0, even on a reused destination.
        /// </summary>
        public WebAttendanceLogOnPerson Map(string contextGuid, DeviceLogOnPerson source, WebAttendanceLogOnPerson destination = null)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return null;
                }
                if (destination == null)
                    destination = new WebAttendanceLogOnPerson();

                destination.LogTime = source.DateTimeLogM;
                destination.UserId = source.PersonNo;
                destination.TerminalID = source.DeviceNo;
                destination.ActionInt = (short)source.IdTraffic;
                destination.DoorId = 0;
                destination.TransactionId = 0;

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return destination;
        }

        /// <summary>
        /// Copies a LogOnPersonel into its web counterpart field for field, including
        /// SmsRefrenceIDs. Errors are logged through Serilog and not rethrown.
        /// </summary>
        public WebAttLogOnPersonel Map(string contextGuid, LogOnPersonel source, WebAttLogOnPersonel destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return null;
                }
                if (destination == null)
                    destination = new WebAttLogOnPersonel();

                destination.TypeTaradod = source.TypeTaradod;
                destination.PersonId = source.PersonId;
                destination.PersonNo = source.PersonNo;
                destination.DeviceId_ = source.DeviceId_;
                destination.DateTimeLogM = source.DateTimeLogM;
                destination.Duration = source.Duration;
                destination.SmsRefrenceIDs = source.SmsRefrenceIDs;
                destination.Id = source.Id;
                destination.TrafficId = source.TrafficId;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return destination;
        }

        /// <summary>
        /// Builds a LogOnPersonel from a WebAttLogOnPerson, which is a different type from the
        /// WebAttLogOnPersonel used above. SmsRefrenceIDs is not copied here, but DeviceSerial_ is.
        /// </summary>
        public LogOnPersonel Map(string contextGuid, WebAttLogOnPerson source, LogOnPersonel destination = null)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return null;
                }
                if (destination == null)
                    destination = new LogOnPersonel(contextGuid);

                destination.TypeTaradod = source.TypeTaradod;
                destination.PersonId = source.PersonId;
                destination.PersonNo = source.PersonNo;
                destination.DeviceId_ = source.DeviceId_;
                destination.DateTimeLogM = source.DateTimeLogM;
                destination.Duration = source.Duration;
                destination.Id = source.Id;
                destination.TrafficId = source.TrafficId;
                destination.DeviceSerial_ = source.DeviceSerial_;
                // Every record produced by this overload is flagged as virtual, whatever the
                // source held.
                destination.IsVirtual = SavedTaradodEnumType.Virtual;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return destination;
        }

        /// <summary>
        /// Builds a device record from an SDK log entry, with a fixed terminal type and model
        /// string.
        /// </summary>
        public DeviceLogOnPerson Map(string contextGuid, VisibleLightLanSDK.Logdata source, DeviceLogOnPerson destination = null)
        {
            try
            {
                if (source == null)
                {
                    destination = null;
                    return null;
                }
                if (destination == null)
                    destination = new DeviceLogOnPerson(contextGuid);

                destination.TerminalType = DeviceModelEnumType.LgMonitorLan_761P_VisibleLight;
                destination.PersonNo = (int)source.accNo;
                destination.IoMode = source.readId;
                // DateTime.Parse uses the current culture. If it or long.Parse below throws, the
                // catch logs the error and every field after the failing line keeps its default or
                // earlier value. For example, an unparsable passTime leaves TerminalType, PersonNo
                // and IoMode set, but DeviceModel, DeviceSerial and IdTraffic unset.
                destination.DateTimeLogM = DateTime.Parse(source.passTime);
                destination.DeviceModel = "761P GROUPS";
                destination.DeviceSerial = source.deviceKey;
                destination.IdTraffic = long.Parse(source.reqSeqNo);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            return destination;
        }

    }
}
