using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Attendance;
using PacketParser.Entities.Interfaces.Attendance.Biometric;

namespace SharedAccEntityFramworkPersistence.Entities.Attendance.Biometric
{
    /// <summary>
    /// A Biometric enrolled on a device (Att_BioDeviceRelation), keyed by (BioGuid, DeviceGuid),
    /// with its privilege and the dates it is valid between.
    /// </summary>
    [Table("Att_BioDeviceRelation")]
    public class BioDeviceRelation : IBioDeviceRelation
    {
        public Guid BioGuid { get; set; }
        public Guid DeviceGuid { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? FromDateM { get; set; }
        public int HardwareCode { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime Modified { get; set; }
        public EnAttendancePrivilage Privilage { get; set; }
        public bool Status { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime? ToDateM { get; set; }

        public Biometric BioItem { get; set; }
    }
}
