/*
 * Hall action codes: save request and response at 1 and 2, read request and response at 5 and 6,
 * reset at 7 and delete request at 8. No member uses 3 or 4, and ReadResponse is captioned sync.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum HallActions : int
    {
        [PersianName("نامشخص")] Unknown = 0,
        [PersianName("درخواست ذخیره")] SaveRequest = 1,
        [PersianName("پاسخ به درخواست ذخیره")] SaveResponse = 2,
        [PersianName("درخواست خواندن")] ReadRequest = 5,
        [PersianName("سینک")] ReadResponse = 6,
        [PersianName("ریست")] Reset = 7,
        [PersianName("درخواست حذف")] DeleteRequest = 8,
    }
}
