/*
 * Holds the attendance portal level, initialized to Level1, which matches its DefaultValue.
 * Clone's MemberwiseClone copies the single enum field, so the copy and the original never share
 * state.
 */
using static PacketParser.PersianNameAttribute;

using System.ComponentModel;

namespace PacketParser.Entities.Accounting.UserSetting
{
    public class AttendancePortalSetting
    {
        [PersianName("سطح پورتال حضور و غیاب")]
        [DefaultValue(EnAttendancePortalType.Level1)]
        public EnAttendancePortalType AttendancePortalType { get; set; } = EnAttendancePortalType.Level1;
        public AttendancePortalSetting Clone()
        {
            return (AttendancePortalSetting)this.MemberwiseClone();
        }
    }
}
