/*
 * A sidebar entry is either a group (1) or an item (2).
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnSideBarType : short
    {
        [PersianNameAttribute.PersianName("گروه")] Group = 1,
        [PersianName("آیتم")]Item = 2,
    }
}
