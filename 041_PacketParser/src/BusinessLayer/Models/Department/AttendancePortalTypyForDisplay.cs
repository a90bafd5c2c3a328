/*
 * Wraps an EnAttendancePortalType set by the constructor. AttendancePortalTypeForDisplay returns
 * the Utilities.GetDisplay text for it, untranslated and recomputed on each read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Department
{
    public class AttendancePortalTypyForDisplay
    {
        public EnAttendancePortalType AttendancePortalType { get; set; }
        public string AttendancePortalTypeForDisplay => Utilities.GetDisplay(AttendancePortalType);

        public AttendancePortalTypyForDisplay(EnAttendancePortalType attendancePortalType)
        {
            AttendancePortalType = attendancePortalType;
        }
    }
}
