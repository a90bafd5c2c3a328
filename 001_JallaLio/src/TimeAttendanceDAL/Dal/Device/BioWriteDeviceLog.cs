/*
 * Log row for a device write: DateM, a Description of up to 500 characters, device Guid, hardware
 * code, a HardwareName of up to 255 characters, RequestDateM, an Int16 Result and UserGuid.
 * BioGuid is nullable, so an entry may be stored without a BioData reference.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;

namespace TimeAttendanceDAL.Dal.Device
{
    [Serializable]
    public class BioWriteDeviceLog : IHasJustGuid
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        [MaxLength(500)]
        public string Description { get; set; }
        public Guid DeviceGuid { get; set; }
        public Guid? BioGuid { get; set; }
        public int HardwareCode { get; set; }
        [MaxLength(255)]
        public string HardwareName { get; set; }
        public DateTime RequestDateM { get; set; }
        public Int16 Result { get; set; }
        public Guid UserGuid { get; set; }
        public virtual BioData BioData { get; set; }
    }
}
