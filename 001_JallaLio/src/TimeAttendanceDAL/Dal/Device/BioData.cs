/*
 * Entity row for one biometric enrolment of a person: a Guid key, the owning PersonGuid,
 * EnrolType, Ordinal and a required Data string, with navigation collections to device links and
 * write logs.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace TimeAttendanceDAL.Dal.Device
{
    [Serializable]
    public class BioData : IHasJustGuid
    {
        [Key]
        public Guid Guid { get; set; }
        public Guid PersonGuid { get; set; }
        public EnrolType EnrolType { get; set; }
        public int Ordinal { get; set; }
        [Required]
        public string Data { get; set; }
        public virtual ICollection<BioDeviceRel> BioDeviceRels { get; set; }
        public virtual ICollection<BioWriteDeviceLog> BioWriteDeviceLogs { get; set; }
    }
}
