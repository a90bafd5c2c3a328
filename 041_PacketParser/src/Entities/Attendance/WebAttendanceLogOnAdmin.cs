using PacketParser.BusinessLayer;
using System;

namespace PacketParser.Entities.Attendance
{
    /// <summary>
    /// One management operation (Action, with its Result) that an administrator of an attendance
    /// device (AdminId) did on a person (UserId), as the device reported it to the server.
    /// </summary>
    [Serializable]
    public class WebAttendanceLogOnAdmin : Serializable<WebAttendanceLogOnAdmin>
    {
        public Guid Guid { get; set; }
        public int TransactionId { get; set; }
        public long AdminId { get; set; }
        public long UserId { get; set; }
        public string Action { get; set; }
        public int Result { get; set; }
        public DateTime LogTime { get; set; }
        public DateTime Modified { get; set; }
        public string IpAddress { get; set; }
        public short? DepId { get; set; }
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

        public string GetPacketActionName(short action)
        {
            try
            {
                return ((AttendanceLogOnAdminActions)action).GetDisplay();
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
                return ((AttendanceLogOnAdminActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }
    }
}
