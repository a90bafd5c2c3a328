/*
 * Steps of account messages, each with a PersianName display label. The values are explicit and
 * skip 3 and 4, so stored numbers stay fixed and casting 3 gives no named member.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum AccountActions
    {
        [PersianName("نامشخص")]
        Unknown = 0,
        [PersianName("درخواست ذخیره")]
        SaveRequest = 1,
        [PersianName("پاسخ به درخواست ذخیره")]
        SaveResponse = 2,
        [PersianName("درخواست خواندن")]
        ReadRequest = 5,
        [PersianName("سینک")]
        ReadResponse = 6,
        [PersianName("ریست")]
        Reset = 7,
        [PersianName("درخواست حذف")]
        DeleteRequest = 8,
    }
}
