using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

/// <summary>
/// Tafsil group (WebTafsilGroup) packet actions, numbered like the other entity action enums;
/// SaveWaitResponse takes 3, one of the save variant codes (as in OrderActions).
/// </summary>
public enum TafsilLevelActions
{
    [PersianName("نامشخص")]
    Unknown = 0,

    [PersianName("درخواست ذخیره")]
    SaveRequest = 1,

    [PersianName("پاسخ به درخواست ذخیره")]
    SaveResponse = 2,

    [PersianName("پاسخ انتظار ذخیره")]
    SaveWaitResponse = 3,

    [PersianName("درخواست خواندن")]
    ReadRequest = 5,

    [PersianName("سینک")]
    ReadResponse = 6,

    [PersianName("ریست")]
    Reset = 7
}
