/*
 * The log record type paired inside WebAttCoupleTaradod, implementing ILogOnPersonel with
 * timestamp, person and device ids, traffic type and virtual flag, and no logic.
 */
using System;
using PacketParser.Attendance.InterFaces;

namespace PacketParser.Entities.Attendance
{
    public class WebAttLogOnPersonel : ILogOnPersonel
    {
        public int Id { get; set; }
        public string FileContents { get; }
        public DateTime DateTimeLogM { get; set; }
        public short IdTraffic { get; set; }
        public int PersonNo { get; set; }
        public int PersonId { get; set; }
        public string Message { get; }
        public int Duration { get; set; }
        public SavedTaradodEnumType IsVirtual { get; set; }
        public TypeTaradodEnumType TrafficType { get; set; }
        public TypeTaradodEnumType TrafficTypeVacationOrMission { get; set; }
        public string SmsRefrenceIDs { get; set; }
        public string ContextGuid { get; set; }

        public int DeviceId { get; set; }
        public int DeviceId_ { get; set; }
        public long TrafficId { get; set; }
        public TypeTaradodEnumType TypeTaradod { get; set; }

        /// <summary>
        /// Warning-only obsolete; DeviceId holds the device instead.
        /// </summary>
        [Obsolete("use deviceId")]
        public int DeviceNo { get; set; }
        /// <summary>
        /// Implemented explicitly, so Guid is reachable only through an ILogOnPersonel reference,
        /// not through a WebAttLogOnPersonel variable.
        /// </summary>
        Guid ILogOnPersonel.Guid { get; set; }
    }
}
