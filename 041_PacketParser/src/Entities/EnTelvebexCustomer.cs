/*
 * Groups customers by their services. Value 0 is any active service, and 1 to 3 are active
 * accounting, attendance or site service. By their captions, 4 to 6 are those services without
 * expiry, and 7 is a sales lead with no service.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnTelvebexCustomer : short
    {
        [PersianName("مشتری دارای سرویس فعال")] HasService = 0,
        [PersianName("مشتری دارای سرویس فعال حسابداری")] HasServiceَََAcc = 1,
        [PersianName("مشتری دارای سرویس فعال حضور و غیاب")] HasServiceAtt = 2,
        [PersianName("مشتری دارای سرویس فعال سایت")] HasServiceSite = 3,
        [PersianName("مشتری دارای سرویس حسابداری بدون انقضا")] AccServiceExpire = 4,
        [PersianName("مشتری دارای سرویس حضور و غیاب بدون انقضا")] AttServiceExpire = 5,
        [PersianName("مشتری دارای سرویس سایت بدون انقضا")] SiteServiceExpire = 6,
        [PersianName("سرنخ فروش")] HasNotService = 7,
    }
}
