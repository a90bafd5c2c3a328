/*
 * Contract linking a biometric record's Guid to a device's Guid, with hardware code, Privilage
 * value, two optional dates and a status flag.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.Entities.Interfaces.Attendance.Biometric
{
    public interface IBioDeviceRel
    {
        Guid BioGuid { get; set; }
        Guid DeviceGuid { get; set; }
        int HardwareCode { get; set; }
        short Privilage { get; set; }
        DateTime? FromDateM { get; set; }
        DateTime? ToDateM { get; set; }
        bool Status { get; set; }
    }
}
