/*
 * Biometric record bound to a device group, with an optional person and delivery tracking through
 * IDeliverableEntity.
 */
using System;

namespace PacketParser.Entities.Interfaces.Attendance.Biometric 
{
    /// <summary>
    /// واسطه زیست سنجی
    /// </summary>
    public interface IBiometric : IHasGuid,IHasModified,IHasStatus, IHasJustGuid, IDeliverableEntity
    {
        EnDeviceGroup DeviceGroup { get; set; }
        Guid? PersonGuid { get; set; }
    }
}
