/*
 * Short-backed level choice: None at 0 with a dash label, Level1 at 1, Level2 at 2.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnAttendancePortalType : short
    {
        [PersianName("-")]
        None = 0,
        [PersianName("سطح1")]
        Level1,
        [PersianName("سطح2")]
        Level2,
    }
}
