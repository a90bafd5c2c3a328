/*
 * Names the product field an update sets. Values 1 to 4 are four marketer percentages, and 5 to 7
 * are a discount percent with its start and end dates. Values 8 to 11 are the tax structure, the
 * product group, the special-item flag and the technical details.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnProductUpdateKeys : short
    {
        [PersianName("بازاریاب 1")] Visitor1Percent = 1,
        [PersianName("بازاریاب 2")] Visitor2Percent = 2,
        [PersianName("بازاریاب 3")] Visitor3Percent = 3,
        [PersianName("بازاریاب 4")] Visitor4Percent = 4,
        [PersianName("درصد تخفیف")] DiscountPercent = 5,
        [PersianName("تاریخ آغاز اعمال تخفیف")] DiscountStartDate = 6,
        [PersianName("تاریخ پایان اعمال تخفیف")] DiscountEndDate = 7,
        [PersianName("ساختار مالیاتی")] TaxClassGuid = 8,
        [PersianName("گروه کالا")] GroupGuid = 9,
        [PersianName("کالای خاص")] Special = 10,
        [PersianName("مشخصه فنی")] TechnicalInfo = 11,
    }
}
