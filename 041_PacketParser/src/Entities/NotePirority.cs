/*
 * Short-backed note priorities, where lower is more urgent: urgent 0, important 1, normal 2.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

public enum NotePirority : short
{
    [PersianName("ضروری")]
    Zarori = 0,

    [PersianName("مهم")]
    Mohem = 1,

    [PersianName("معمولی")]
    Mamoli = 2,
}
