using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

/// <summary>
/// Customer (WebCus) packet actions, numbered like the other entity action enums: 3 and 4
/// are skipped, Reset is 7 and Delete is 8; the temporary save, commit and password recovery
/// pairs follow as request/response.
/// </summary>
public enum CustomerActions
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

    [PersianName("درخواست ذخیره موقت")]
    TempSaveRequest = 9,

    [PersianName("پاسخ به درخواست ذخیره موقت")]
    TempSaveResponse = 10,

    [PersianName("درخواست تایید ذخیره موقت")]
    CommitRequest = 11,

    [PersianName("پاسخ به درخواست تایید ذخیره موقت")]
    CommitResponse = 12,

    [PersianName("درخواست بازیابی کلمه عبور")]
    PasswordRecoveryRequest = 13,

    [PersianName("پاسخ به درخواست بازیابی کلمه عبور")]
    PasswordRecoveryResponse = 14
}
