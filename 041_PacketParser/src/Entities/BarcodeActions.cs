/*
 * Internal int action codes: save and read requests with their responses, each labelled in
 * Persian, with nothing at 3 or 4.
 */
namespace PacketParser.Entities
{
   internal enum BarcodeActions : int
    {
        [PersianNameAttribute.PersianName("نامشخص")]
        Unknown = 0,

        [PersianNameAttribute.PersianName("درخواست ذخیره")]
        SaveRequest = 1,

        [PersianNameAttribute.PersianName("پاسخ به درخواست ذخیره")]
        SaveResponse = 2,



        [PersianNameAttribute.PersianName("درخواست خواندن")]
        ReadRequest = 5,

        [PersianNameAttribute.PersianName("سینک")]
        ReadResponse = 6,
    }
}
