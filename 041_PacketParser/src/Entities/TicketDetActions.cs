using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

/// <summary>
/// Ticket message (TicketDet) packet actions, numbered like the other entity action enums: 3 and 4
/// are skipped and Reset is 7.
/// </summary>
public enum TicketDetActions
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

    [PersianName("درخواست خوانده شدن")]
    SeenRequest = 8,

    [PersianName("پاسخ خوانده شدن")]
    SeenResponse = 9,

    [PersianName("درخواست تحویل")]
    DeliverdRequest = 10
}
