/*
 * Log entry for one device write: the device, hardware code and name, an optional biometric record
 * and user, and a ReturnedState result.
 */
using System;

namespace PacketParser.Entities.Interfaces.Attendance.Biometric
{
    public interface IBioWriteDeviceLog : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        DateTime DateM { get; set; }
        string Description { get; set; }
        Guid DeviceGuid { get; set; }
        Guid? BioGuid { get; set; }
        int HardwareCode { get; set; }
        string HardwareName { get; set; }
        ReturnedState Result { get; set; }
        Guid? UserGuid { get; set; }
    }
}
