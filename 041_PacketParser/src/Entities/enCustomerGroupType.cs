/*
 * Short-backed group scope: a customer group (0), a phone book (1), or both (2).
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnCustomerGroupType : short
    {
        [PersianName("گروه اشخاص")] Customer = 0,
        [PersianName("دفتر تلفن")] PhoneBook = 1,
        [PersianName("هر دو")] Both = 2,
    }
}
