/*
 * Carries one attendance log entry: the person, device, traffic type, timestamps and
 * classification flags, tagged with the cache context it belongs to.
 */
using System;
using PacketParser.Attendance.InterFaces;
using PacketParser.Entities.Attendance;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business.Attendance
{
    public class LogOnPersonBusiness : ILogOnPersonel, IHasContext, IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        public Guid Guid { get; set; }
        public DateTime DateTimeLogM { get; set; }
        public Guid TrafficGuid { get; set; }
        public Guid PersonGuid { get; set; }
        public int PersonNo { get; set; }
        public int DeviceId_ { get; set; }
        public string TrafficName { get; set; }
        public bool Calced { get; set; }
        public int Duration { get; set; }
        public DateTime DateInserted { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public string ContextGuid { get; set; }
        public long TrafficId { get; set; }
        public SavedTaradodEnumType IsVirtual { get; set; }
        public TypeTaradodEnumType TypeTaradod { get; set; }
        public TypeTaradodEnumType TypeTaradodVacationOrMission { get; set; }
        public string SmsRefrenceIDs { get; set; }
        /// <summary>
        /// Get-only with no initializer and not set in the constructor, so it always returns null
        /// on this class.
        /// </summary>
        public string Message { get; }
        public int PersonId { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// Like Message, it has no setter and is never assigned here, so it always returns null.
        /// </summary>
        public string FileContents { get; }
        public string DeviceSerial_ { get; set; }

        /// <summary>
        /// Only ContextGuid is assigned; Guid starts as Guid.Empty and the DateTime fields start as
        /// DateTime.MinValue until set.
        /// </summary>
        public LogOnPersonBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
