using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Actions of the Send2Friend packets (see WebSend2Friend); the same values as NotificationActions.
    /// </summary>
    public enum Send2FriendActions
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
