/*
 * One recorded log event for a person as ILogOnPersonel, carrying the timestamp, device, traffic
 * type and identifying Guids; it is a plain settable record with no logic.
 */
using System;
using PacketParser.Attendance.InterFaces;
using PacketParser.Entities.Interfaces.Attendance;

namespace PacketParser.Entities.Attendance
{
    public class WebAttLogOnPerson : ILogOnPersonel
    {
        public DateTime DateTimeLogM { get; set; }
        public Guid TrafficGuid { get; set; }
        public Guid PersonGuid { get; set; }
        public int PersonNo { get; set; }

        public int DeviceId { get; set; }

        /// <summary>
        /// Without the error flag this attribute only raises a compiler warning, so code using
        /// DeviceNo still builds; its message points to DeviceId.
        /// </summary>
        [Obsolete("use deviceId")]
        public int DeviceNo { get; set; }

        public string TrafficName { get; set; }
        public bool Calced { get; set; }
        /// <summary>
        /// Four TypeTaradodEnumType properties sit in this class (TrafficType, TypeTaradod and
        /// their VacationOrMission variants); none is derived from another, so each must be set
        /// explicitly.
        /// </summary>
        public TypeTaradodEnumType TrafficType { get; set; }
        public int Duration { get; set; }
        public DateTime DateInserted { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public Guid Guid { get; set; }
        public short IdTraffic { get; set; }
        public string SmsRefrenceIDs { get; set; }
        public string Message { get; }
        public int PersonId { get; set; }
        public int Id { get; set; }
        public string FileContents { get; }
        public string ContextGuid { get; set; }
        public SavedTaradodEnumType IsVirtual { get; set; }
        public TypeTaradodEnumType TrafficTypeVacationOrMission { get; set; }
        public int DeviceId_ { get; set; }
        public string DeviceSerial_ { get; set; }
        public long TrafficId { get; set; }
        public TypeTaradodEnumType TypeTaradod { get; set; }
        public TypeTaradodEnumType TypeTaradodVacationOrMission { get; set; }
    }
}
