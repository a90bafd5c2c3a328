/*
 * Short-backed entity kinds numbered 0 to 9 without gaps, each with a Persian label, covering
 * person groups and titles, detail accounts, banks, services, products with their groups and
 * units, and Moein accounts.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnEntity : short
    {
        [PersianName("گروه اشخاص")]
        CustomerGroup = 0,
        [PersianName("عنوان اشخاص")]
        CustomerTitle = 1,
        [PersianName("حساب تفصیلی")]
        Tafsil = 2,
        [PersianName("بانک ها")]
        Bank = 3,
        [PersianName("خدمات")]
        Service = 4,
        [PersianName("کالاها")]
        Product = 5,
        [PersianName("گروه کالا")]
        ProductGroup = 6,
        [PersianName("واحد کالا")]
        ProductUnit = 7,
        [PersianName("گروه کالای انتخابی")]
        ProductSelectedGroup = 8,
        [PersianName("حساب معین")]
        Moein = 9
    }
}
