/*
 * Levels of a geographic area, stored as short, from State 1 through City 2 to Area 3.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnArea : short
    {
        [PersianName("استان")]
        State = 1,
        [PersianName("شهرستان")]
        City = 2,
        [PersianName("ناحیه")]
        Area = 3,
    }
}
