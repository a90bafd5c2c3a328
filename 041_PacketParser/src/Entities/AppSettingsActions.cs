/*
 * Lists int action codes for app settings messages: save and read requests with their responses
 * and reset, with no delete request and nothing at 3 or 4.
 */
namespace PacketParser.Entities
{
    public enum AppSettingsActions : int
    {
        [PersianNameAttribute.PersianName("نامشخص")]
        Unknown = 0,

        [PersianNameAttribute.PersianName("درخواست ذخیره")]
        SaveRequest = 1,

        [PersianNameAttribute.PersianName("پاسخ به درخواست ذخیره")]
        SaveResponse = 2,
        [PersianNameAttribute.PersianName("درخواست خواندن")]
        ReadRequest = 5,

        /// <summary>
        /// ReadResponse is labelled as sync.
        /// </summary>
        [PersianNameAttribute.PersianName("سینک")]
        ReadResponse = 6,

        [PersianNameAttribute.PersianName("ریست")]
        Reset = 7,

    }
}
