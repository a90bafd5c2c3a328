/*
 * Maps one log row of a Biometric write to a device: when it was asked for and when it was
 * written, the device, the user and the ReturnedState result. BioGuid is nullable and there is no
 * navigation to Biometric, so a row can be saved with no Biometric.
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
    /// The result of one write of a Biometric to a device (BioWriteDeviceLogs); BioInfo keeps the
    /// written Biometric as JSON text.
    /// </summary>
    [Table("BioWriteDeviceLogs")]
    public class BioWriteDeviceLog : PacketParser.Entities.Interfaces.IHasJustGuid
    {
        [Key]
        public Guid Guid { get; set; }
        public Guid? BioGuid { get; set; }
        /// <summary>
        /// Stored as given; nothing here parses it.
        /// </summary>
        public string BioInfo { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime DateM { get; set; }
        /// <summary>
        /// Description is capped at 500 characters and HardwareName at 255, while BioInfo has no
        /// limit.
        /// </summary>
        [MaxLength(500)]
        public string Description { get; set; }
        public Guid DeviceGuid { get; set; }
        public int HardwareCode { get; set; }
        [MaxLength(255)]
        public string HardwareName { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime RequestDateM { get; set; }
        public ReturnedState Result { get; set; }
        public Guid UserGuid { get; set; }
    }
}
