/*
 * Short-backed tab choice: the person list is 0, the bank list 1.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnHesabTab : short
    {
        [PersianName("لیست اشخاص")]
        AshkHasTab = 0,
        [PersianName("لیست بانک ها")]
        BankTab = 1
    }
}
