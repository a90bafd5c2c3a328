/*
 * A data carrier for one attendance log entry of a person: who it is, which device, when it
 * happened, and the traffic type and duration. It implements the interfaces that mark it as
 * holding a context guid and identified by a Guid. The constructor records which cache context the
 * entry belongs to.
 */
using PacketParser.Attendance.InterFaces;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using System;


namespace EntityCache.Business.Attendance
{
    public class LogOnPersonBusiness : ILogOnPersonel, PacketParser.Entities.Interfaces.IHasContext, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        public Guid Guid { get; set; }
        public DateTime DateTimeLogM { get; set; }
        public Guid TrafficGuid { get; set; }
        public Guid PersonGuid { get; set; }
        public int PersonNo { get; set; }
        public int DeviceId { get; set; }
        /// <summary>
        /// DeviceId is the property to use in place of this one; the attribute makes the compiler
        /// warn on every use of DeviceNo.
        /// </summary>
        [Obsolete("use deviceId")]
        public int DeviceNo { get; set; }
        public string TrafficName { get; set; }
        public bool Calced { get; set; }
        public int Duration { get; set; }
        public DateTime DateInserted { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public string ContextGuid { get; set; }
        public short IdTraffic { get; set; }
        public SavedTaradodEnumType IsVirtual { get; set; }
        public TypeTaradodEnumType TrafficType { get; set; }

        public TypeTaradodEnumType TrafficTypeVacationOrMission { get; set; }

        public string SmsRefrenceIDs { get; set; }

        public string Message { get; }


        public int PersonId { get; set; }

        public int Id { get; set; }

        public string FileContents { get; }
        /// <summary>
        /// Only the context is set here; every other value is assigned by whoever fills in the
        /// entry.
        /// </summary>
        public LogOnPersonBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

    }
}
