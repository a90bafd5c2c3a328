/*
 * None is 0 and labelled in English, and cash is 1 and labelled in Persian.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

public enum PayementType
{
    [PersianName("None")]
    None = 0,

    [PersianName("نقدی")]
    Naghdi = 1
}
