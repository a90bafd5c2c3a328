using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

/// <summary>
/// Product (WebProduct) packet actions, numbered like the other entity action enums: 3 and 4
/// are skipped, Reset is 7 and Delete is 8.
/// </summary>
public enum ProductActions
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
    DeleteRequest = 8
}
