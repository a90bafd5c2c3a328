namespace Pos2PC
{
    /// <summary>
    /// Result codes matching those in PosToPcManager.ProcessResult. Other, with the value 1000,
    /// sits outside that list.
    /// </summary>
    public enum ENRS
    {
        /// <summary>
        /// عملیات موفق
        /// </summary>
        OK = 0, //عملیات موفق
        Transaction_NaMotabar = 12, //تراکنش نامعتبر است
        AdameBargharariErtebat_Markaz = 50, //عدم برقراری ارتباط با مرکز
        AdameMojoodi = 51, //موجودی کافی نمی باشد
        CartDateExpire = 54, //تاریخ انقضای کارت سپری شده است
        PassInCorrect = 55, //رمز کارت اشتباه است
        CartNamotabar = 56, //کارت نامعتبر است
        PayaneGheyreMojaz = 58, //پایانه غیر مجاز است
        TransactionPriceBig = 61, //مبلغ نامعتبر است
        ErrorPassReapetedTooMany = 65, //تعداد دفعات ورود رمز اشتباه بی از حد مجاز است
        Canceled = 99, //لغو درخواست
        Other = 1000,
    }
}
