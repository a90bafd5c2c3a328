/*
 * Payment actions with the same values and Persian labels as NewsActions: 0, 1, 2, 5, 6 and 7,
 * with 3 and 4 unused.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

public enum PardakhtActions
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
    Reset=7
}
