/*
 * Short-backed error kind, labelled as a count (0) or a time (1).
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnIssabelErrorType : short
    {
        [PersianName("تعداد")]
        MaxCount,
        [PersianName("زمان")]
        Seconds
    }
}
