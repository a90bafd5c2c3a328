/*
 * The user settings' tabs, 0 to 13 with no gaps, each with a Persian caption. The captions clarify
 * terse names: ProductInfo is product access and AccountInfo is account access. DecimalInfo is
 * currency settings, OrderStatusInfo is invoices, KhazaneStatusInfo is treasury and
 * SanadStatusInfo is vouchers. DepotStatusInfo is warehouse documents.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnUsersTab : short
    {
        [PersianName("مشخصات عمومی")] PublicInfo = 0,
        [PersianName("تنظیمات کالا")] ProductSetting = 1,
        [PersianName("دسترسی به کالاها")] ProductInfo = 2,
        [PersianName("دسترسی حساب")] AccountInfo = 3,
        [PersianName("تنظیمات ارز")] DecimalInfo = 4,
        [PersianName("وضعیت ها")] StatusSettings = 5,
        [PersianName("فاکتورها")] OrderStatusInfo = 6,
        [PersianName("خزانه")] KhazaneStatusInfo = 7,
        [PersianName("سند")] SanadStatusInfo = 8,
        [PersianName("اسناد انبار")] DepotStatusInfo = 9,
        [PersianName("سایر")] OtherStatusInfo = 10,
        [PersianName("دسترسی")] StatusAccessInfo = 11,
        [PersianName("سند و کاردکس")] SanadKardexSetting = 12,
        [PersianName("دسترسی کاردکس")] KardexAccess = 13
    }
}
