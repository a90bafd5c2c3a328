using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PacketParser.Entities.Attendance
{
    /// <summary>
    /// One alarm (AlarmType) that an attendance device raised at a door, as the device reported it
    /// to the server; the server passes it on to the attendance programs of the device's department.
    /// </summary>
    [Serializable]
    public class WebAttendanceLogOnAlarm : Serializable<WebAttendanceLogOnAlarm>
    {
        public Guid Guid { get; set; }
        public int TransactionId { get; set; }
        public long UserId { get; set; }
        public int DoorId { get; set; }
        public string AlarmType { get; set; }
        public DateTime LogTime { get; set; }
        public DateTime Modified { get; set; }
        public string IpAddress { get; set; }
        public Guid DeviceGuid { get; set; }
        public int PartitionId { get; set; }

        /// <summary>
        /// A record can be kept only when it is the device event it claims to be (the same
        /// transaction id) and has a time.
        /// </summary>
        public ReturnedSaveFuncInfo CheckValidtion(int transactionId)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (TransactionId != transactionId)
                ret.AddError($"transaction id of the record ({TransactionId}) is not the one of the device event ({transactionId})", nameof(TransactionId));
            if (LogTime == default)
                ret.AddError("the record has no time", nameof(LogTime));
            return ret;
        }

        /// <summary>
        /// Packets that carry the alarms to an attendance program.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebAttendanceLogOnAlarm> items)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();
                return items.GeneratePackets(PacketType.AttendanceLogOnAlarm, (short)AttendanceLogOnAlarmActions.ReadResponse);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        public string GetPacketActionName(short action)
        {
            try
            {
                return ((AttendanceLogOnAlarmActions)action).GetDisplay();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        public string GetPacketActionEnumName(short action)
        {
            try
            {
                return ((AttendanceLogOnAlarmActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }
    }
}
