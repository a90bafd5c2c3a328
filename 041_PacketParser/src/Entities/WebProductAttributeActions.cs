using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

/// <summary>
/// Product attribute (WebProductAttribute) packet actions. The first ones are numbered like the
/// other entity action enums (3 and 4 skipped, Reset is 7); Add, Edit, Delete and GetLog are the
/// changes handed on to the web shop.
/// </summary>
public enum WebProductAttributeActions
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

    [PersianName("افزودن")]
    Add = 8,

    [PersianName("ویرایش")]
    Edit = 9,

    [PersianName("حذف")]
    Delete = 10,

    [PersianName("گزارش")]
    GetLog = 11
}
