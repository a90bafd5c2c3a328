/*
 * Short-backed attendance role: Person is 0, Manager 1, and None, pinned at 2, has no display
 * name.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnAttendancePrivilage : short
    {
        [PersianName("کاربر")] Person,
        [PersianName("مدیر")] Manager,
        // Members EntityCache callers name.
        None = 2,

    }
}
