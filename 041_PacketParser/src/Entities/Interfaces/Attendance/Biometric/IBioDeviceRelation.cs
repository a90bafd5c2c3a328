/*
 * Links a biometric record to a device by hardware code and privilege, with an optional date
 * window plus its own status and modified time.
 */
using System;

namespace PacketParser.Entities.Interfaces.Attendance.Biometric 
{
    /// <summary>
    /// واسطه رابطه افراد با سخت افزار ها
    /// </summary>
    public interface IBioDeviceRelation
    {
        Guid BioGuid { get; set; }
        Guid DeviceGuid { get; set; }
        int HardwareCode { get; set; }
        EnAttendancePrivilage Privilage { get; set; }
        DateTime? FromDateM { get; set; }
        DateTime? ToDateM { get; set; }
        bool Status { get; set; }
        DateTime Modified { get; set; }
    }
}
