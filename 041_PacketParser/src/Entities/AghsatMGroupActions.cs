/*
 * Int-backed action codes, each carrying a Persian display name.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum AghsatMGroupActions
    {
        [PersianName("نامشخص")] Unknown,
        [PersianName("درخواست ذخیره")] SaveRequest,
        [PersianName("پاسخ به درخواست ذخیره")] SaveResponse,
        /// <summary>
        /// The explicit 5 skips 3 and 4; later members follow on, so ReadResponse is 6, Reset 7 and
        /// DeleteRequest 8.
        /// </summary>
        [PersianName("درخواست خواندن")] ReadRequest = 5,

        [PersianName("سینک")] ReadResponse,

        [PersianName("ریست")] Reset,
        [PersianName("درخواست حذف")] DeleteRequest

    }
}
