using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Actions of the TelegramMessage packets (see WebTelegramMessage).
    /// </summary>
    public enum TelegramMessageActions
    {
        [PersianName("نامشخص")]
        Unknown,
        [PersianName("درخواست ارسال پیام")]
        SendRequest
    }
}
