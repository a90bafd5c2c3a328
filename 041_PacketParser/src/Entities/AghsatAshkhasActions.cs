/*
 * Lists int action codes for these messages: save and read requests with their responses, reset,
 * and a delete request; no member uses 3 or 4.
 */
namespace PacketParser.Entities
{
   public enum AghsatAshkhasActions : int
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
        /// ReadResponse carries the Persian label for sync rather than for a read response.
        /// </summary>
        [PersianNameAttribute.PersianName("سینک")]
        ReadResponse = 6,

        [PersianNameAttribute.PersianName("ریست")]
        Reset = 7,
      [PersianNameAttribute.PersianName("درخواست حذف")]
        DeleteRequest = 8,




    }
}
