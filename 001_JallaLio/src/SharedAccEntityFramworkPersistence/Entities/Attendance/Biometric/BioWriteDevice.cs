/*
 * Maps one queued write of a Biometric to one device, with retry bookkeeping, the user who asked
 * for it and the device's last message. BioItem links back to the Biometric whose BioWriteDevices
 * collection holds it.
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
    /// A pending write of a Biometric to a device (Att_BioWriteDevice), keyed by (BioGuid,
    /// DeviceGuid), retried by TryCount and NextTry.
    /// </summary>
    [Table("Att_BioWriteDevice")]
    public class BioWriteDevice : IBioWriteDevice
    {
        public Guid BioGuid { get; set; }
        public Guid DeviceGuid { get; set; }
        public int HardwareCode { get; set; }
        /// <summary>
        /// The name is capped at 250 characters.
        /// </summary>
        [MaxLength(250)]
        public string HarwareName { get; set; }
        [Column(TypeName = "datetime")]
        public DateTime InsertedDateM { get; set; }
        /// <summary>
        /// Not nullable, so every queued row carries a time for its next attempt.
        /// </summary>
        [Column(TypeName = "datetime")]
        public DateTime NextTry { get; set; }
        /// <summary>
        /// A short, so it holds at most 32767 attempts.
        /// </summary>
        public short TryCount { get; set; }
        public Guid UserGuid { get; set; }
        public string Message { get; set; }
        public EnDeviceMessageType MessageType { get; set; }

        public Biometric BioItem { get; set; }
    }
}
