/*
 * Lists int action codes with the same numbers as AghsatAshkhasActions: save and read requests and
 * responses, reset, and a delete request, leaving 3 and 4 free.
 */
namespace PacketParser.Entities
{
    public enum AghsatShakhsiActions : int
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
        /// Here too ReadResponse is labelled as sync, so both read directions differ in their
        /// Persian labels.
        /// </summary>
        [PersianNameAttribute.PersianName("سینک")]
        ReadResponse = 6,

        [PersianNameAttribute.PersianName("ریست")]
        Reset = 7,
        [PersianNameAttribute.PersianName("درخواست حذف")]
        DeleteRequest = 8,


    }
}
