/*
 * Link row between a BioData record (BioGuid) and a device (DeviceGuid), carrying a hardware code,
 * Privilage, optional FromDateM/ToDateM dates, a Status flag and navigation back to BioData.
 */
using PacketParser.Entities.Interfaces.Attendance.Biometric;
using System;

namespace TimeAttendanceDAL.Dal.Device
{
    [Serializable]
    public class BioDeviceRel : IBioDeviceRel
    {
        public Guid BioGuid { get; set; }
        public Guid DeviceGuid { get; set; }
        public int HardwareCode { get; set; }
        public Int16 Privilage { get; set; }
        public DateTime? FromDateM { get; set; }
        public DateTime? ToDateM { get; set; }
        public bool Status { get; set; }
        public virtual BioData BioData { get; set; }
    }
}
