using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    /// <summary>
    /// None = 100 sits outside 0..7, so default(ProductMetaKey) is TaxCode, not None.
    /// </summary>
    public enum ProductMetaKey : short
    {
        [PersianName("None")]
        None = 100,
        [PersianName("شناسه مالیاتی کالا")] TaxCode = 0,
        [PersianName("نام مالیاتی کالا")] TaxName = 1,
        [PersianName("شناسه تنوع ها")] AttributeGuidList = 2,
        [PersianName("مشخصات سئو")] SeoModel = 3,
        [PersianName("قابل فروش")] AvailableForSell = 4,
        [PersianName("قابل خرید")] AvailableForBuy = 5,
        [PersianName("قابل فروش در فروشگاه اینترنتی")] AvailableForSellToOnlineShop = 6,
        [PersianName("قابل مرجوع")] AvailableForReturn = 7,
        // Members EntityCache callers name.
        GoogleProductCat = 101,
        ProductGuidList = 102,
        ScoreDefinitonList = 103,
        ScoreList = 104,
        TurkishTaxIdShenase = 105,
        WordpressIdDirectQuery = 106,
        // The product's other units with their count of the main unit (033 frm04_ProductMultiUnit), as JSON.
        MultiUnitList = 107,

    }
}
