/*
 * Two layouts of the account tree, stored as short; numbering starts at 1, so 0 has no name.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnAccountTreeType : short
    {
        [PersianName("درختواره حساب ها")]
        KolMoeinTafsil = 1,
        [PersianName("درختواره حساب ها به تفکیک گروه تفصیلی")]
        KolMoeinTafsilGroupTafsil = 2,
    }
}
