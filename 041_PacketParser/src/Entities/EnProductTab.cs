/*
 * The product editor's tabs, numbered 0 to 12 with no gaps, each with a Persian caption. By their
 * captions, TolidFormula is the production-formula tab and DecimalInfo is the currency-details
 * tab.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnProductTab : short
    {
        [PersianName("مشخصات عمومی")] PublicInfo = 0,
        [PersianName("سطوح قیمت ها")] PriceInfo = 1,
        [PersianName("مشخصات اختصاصی")] SpecialInfo = 2,
        [PersianName("چند واحدی")] MultiUnit = 3,
        [PersianName("سایر اطلاعات")] OtherInfo = 4,
        [PersianName("اطلاعات مالیاتی")] TaxInfo = 5,
        [PersianName("بارکد")] BarcodeInfo = 6,
        [PersianName("فروشگاه اینترنتی")] OnlineShop = 7,
        [PersianName("ویژگی های کالا")] AttributeInfo = 8,
        [PersianName("مشخصات ارزی")] DecimalInfo = 9,
        [PersianName("فرمول تولید")] TolidFormula = 10,
        [PersianName("برچسب ها")] Tag = 11,
        [PersianName("انبار")] Warehouse = 12,

    }
}
