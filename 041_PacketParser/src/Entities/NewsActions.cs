/*
 * News actions with Persian labels: unknown 0, save request 1 and response 2, read request 5, read
 * response 6 (labelled sync) and reset 7. Values 3 and 4 have no member.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

public enum NewsActions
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
    Reset = 7


}
