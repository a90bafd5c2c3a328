/*
 * Short-backed choice between reading (0) and deleting (1), each with a Persian label.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnAttendanceReadAction : short
    {
        [PersianName("خواندن")] Read,
        [PersianName("حذف")] Delete,
    }
}
