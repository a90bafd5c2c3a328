using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace PacketParser.Entities.Attendance
{
    /// <summary>
    /// One attendance record (a punch) that a device sent to the server: who (UserId), when
    /// (LogTime), on which device and how. The server passes records on to the attendance
    /// programs of the device's department; the same class is their receiver there.
    /// </summary>
    [Serializable]
    public class WebAttendanceLogOnPerson : Serializable<WebAttendanceLogOnPerson>
    {
        public Guid Guid { get; set; }
        public int TransactionId { get; set; }
        /// <summary>
        /// The person's number on the device.
        /// </summary>
        public long UserId { get; set; }
        public string AntiPassv { get; set; }
        /// <summary>
        /// The kind of punch as the device names it, for example "Duty On" (see ActionInt).
        /// </summary>
        public string AttendanceStatus { get; set; }
        public int DoorId { get; set; }
        public int JobCode { get; set; }
        public DateTime LogTime { get; set; }
        public DateTime Modified { get; set; }
        public string VerifyMode { get; set; }
        public byte[] Photo { get; set; }
        public string IpAddress { get; set; }
        public int PartitionId { get; set; }
        public Guid DeviceGuid { get; set; }
        public int TerminalID { get; set; }
        /// <summary>
        /// The kind of punch as the attendance program counts it (see SetActionInt).
        /// </summary>
        public int ActionInt { get; set; }
        public WebAttendanceDeviceInfo DeviceInfo { get; set; }

        public event Func<object, ConnectionEventArgs<WebAttendanceLogOnPerson>, Task> OnReadResponse;
        public event Func<object, ConnectionEventArgs<WebAttendanceLogOnPerson>, Task> OnSync;

        /// <summary>
        /// The attendance program's code of a punch kind named by a device: Duty On 0x0001, Duty
        /// Off 0x0101, Overtime On 0x0201, Overtime Off 0x0301, In 0x0401, Out 0x0501; any other
        /// name gives 0.
        /// </summary>
        public static int SetActionInt(string attendanceStatus)
        {
            switch (attendanceStatus)
            {
                case "Duty On":
                    return 0x0001;
                case "Duty Off":
                    return 0x0101;
                case "Overtime On":
                    return 0x0201;
                case "Overtime Off":
                    return 0x0301;
                case "In":
                    return 0x0401;
                case "Out":
                    return 0x0501;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// A record can be kept only when it is the device event it claims to be (the same
        /// transaction id), names a person and has a time.
        /// </summary>
        public ReturnedSaveFuncInfo CheckValidtion(int transactionId)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (TransactionId != transactionId)
                ret.AddError($"transaction id of the record ({TransactionId}) is not the one of the device event ({transactionId})", nameof(TransactionId));
            if (UserId <= 0)
                ret.AddError("the record names no person", nameof(UserId));
            if (LogTime == default)
                ret.AddError("the record has no time", nameof(LogTime));
            return ret;
        }

        /// <summary>
        /// Packets that carry the records to an attendance program; records without their device
        /// get the given one. isSync marks them as part of a sync of the partition.
        /// </summary>
        public static List<Packet> GenerateReadResponse(IEnumerable<WebAttendanceLogOnPerson> items, WebAttendanceDeviceInfo device, int partition, bool isSync)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                if (items == null || !items.Any())
                    throw new NullReferenceException();

                var list = items.ToList();
                foreach (var item in list.Where(i => i != null && i.DeviceInfo == null))
                    item.DeviceInfo = device;

                return list.GeneratePackets(PacketType.AttendanceLogOnPersonel, (short)AttendanceLogOnPersonActions.ReadResponse, isSync: isSync, partitionId: partition);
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
                return ((AttendanceLogOnPersonActions)action).GetDisplay();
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
                return ((AttendanceLogOnPersonActions)action).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return $"Error({action})";
            }
        }

        /// <summary>
        /// Records of a sync go to OnSync, other records to OnReadResponse.
        /// </summary>
        public async Task DataReceived(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using JaegerMonitor monitor = new JaegerMonitor();
            try
            {
                switch ((AttendanceLogOnPersonActions)pack.PacketActions)
                {
                    case AttendanceLogOnPersonActions.ReadResponse:
                        var args = new ConnectionEventArgs<WebAttendanceLogOnPerson>(pack, connectionUniqueId, connection);
                        if (pack.IsSynced)
                            await Utilities.RaiseEvent(OnSync, this, args, connection.cancellationToken);
                        else
                            await Utilities.RaiseEvent(OnReadResponse, this, args, connection.cancellationToken);
                        break;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                OnReadResponse = null;
                OnSync = null;
            }

            base.Dispose(disposing);
        }
    }
}
