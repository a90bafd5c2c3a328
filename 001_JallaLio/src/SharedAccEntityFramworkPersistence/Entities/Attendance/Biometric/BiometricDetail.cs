/*
 * Maps one stored template of a Biometric, joined to it by MasterGuid and the BioItem navigation;
 * Data is kept as text and Status is not stored.
 */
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
    /// One template (finger, face, card, password...) of a Biometric (Att_BiometricDetail);
    /// MasterGuid is the Biometric's Guid.
    /// </summary>
    [Table("Att_BiometricDetail")]
    public class BiometricDetail : IBiometricDetail
    {
        [Key]
        public Guid Guid { get; set; }
        public string Data { get; set; }
        public EnrolType EnrolType { get; set; }
        public Guid MasterGuid { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime Modified { get; set; }
        public int Ordinal { get; set; }
        /// <summary>
        /// Not mapped, so every instance EF builds reports true from the initializer.
        /// </summary>
        [NotMapped]
        public bool Status { get; set; } = true;

        public Biometric BioItem { get; set; }
    }
}
