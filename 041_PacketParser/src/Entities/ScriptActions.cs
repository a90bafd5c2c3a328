using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Actions of the Script packets (see WebScript); the same values as NotificationActions.
    /// </summary>
    public enum ScriptActions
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
        ReadResponse = 6
    }
}
