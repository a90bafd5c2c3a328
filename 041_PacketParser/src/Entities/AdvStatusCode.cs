/*
 * Lists ad status codes as short values from -1 to 9, each with a PersianName label except
 * PreConfirm, covering queueing, publishing, edits, payment, rejection, deletion, expiry and
 * insert errors.
 */
namespace PacketParser.Entities
{
    public enum AdvStatusCode : short
    {
        [PersianNameAttribute.PersianName("در صف انتشار")]
        InPublishQueue = 1,

        [PersianNameAttribute.PersianName("منتشر شده")]
        Published = 2,


        [PersianNameAttribute.PersianName("نیاز به اصلاح")]
        EditNeeded = 3,

        [PersianNameAttribute.PersianName("منتظر پرداخت")]
        WaitForPayment = 4,

        [PersianNameAttribute.PersianName("رد شده")]
        Failed = 5,

        [PersianNameAttribute.PersianName("حذف شده")]
        Deleted = 6,
        [PersianNameAttribute.PersianName("منقضی شده")]
        Expired = 7,
        [PersianNameAttribute.PersianName("خطای درج")]
        InsertError = 8,

        /// <summary>
        /// The signed short base lets Unknown sit at -1, below None.
        /// </summary>
        [PersianNameAttribute.PersianName("نامشخص")]
        Unknown = -1,
        /// <summary>
        /// This attribute applies to None below the blank line, giving None the same PersianName as
        /// WaitForPayment.
        /// </summary>
        [PersianNameAttribute.PersianName("منتظر پرداخت")]

        None = 0,
        // Counted by day for the daily limit of ads sent for confirmation (JallaLio's ad log).
        PreConfirm = 9,
    }
}
