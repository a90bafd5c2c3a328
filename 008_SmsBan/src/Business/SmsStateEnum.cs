namespace Sms_Ban.Business
{
    /// <summary>
    /// Message filter states; the explicit values fix each member's number regardless of order.
    /// </summary>
    public enum SmsStateEnum
    {
        /// <summary>
        /// پیغام های انتخاب شده
        /// </summary>
        SelectedSms = 0,
        /// <summary>
        /// پیغام های خوانده شده
        /// </summary>
        ReadedSms = 1,
        /// <summary>
        /// پیغام های خوانده شده و ارسال نشده
        /// </summary>
        ReadedAndNotSentSms = 2,
        /// <summary>
        /// پیغام های خوانده شده و ارسال شده
        /// </summary>
        ReadedAndSentSms = 3,
        /// <summary>
        /// تمامی پیام ها
        /// </summary>
        AllSms = 4
    }
}
