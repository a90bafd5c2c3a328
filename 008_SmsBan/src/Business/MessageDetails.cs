using System;

namespace Sms_Ban.Business
{
    /// <summary>
    /// One outgoing or sent message. Number holds the modem side and SenderNumber the recipient,
    /// per the existing comments, despite the names.
    /// </summary>
    public class MessageDetails
    {

        /// <summary>
        /// متن پیام
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// شماره فرستنده پیام که همان درگاه پیامک باشد
        /// </summary>
        public string Number { get; set; }
        /// <summary>
        ///  شماره گیرنده پیام 
        /// </summary>
        public string SenderNumber { get; set; }
        /// <summary>
        ///  شماره مرجع پیام که همان شماره مرجع گوشی برای شماره پیام است و در دیتابیس به عنوان 
        ///  شماره دستگاه ذخیره می شود
        /// </summary>
        public string RefrenceNumber { get; set; }
        /// <summary>
        ///  زمان ارسال پیام
        /// </summary>
        public Nullable<DateTime> SentTime { get; set; }
        /// <summary>
        /// Assigned once per instance at construction, so every object gets a distinct identifier
        /// that cannot be changed afterwards.
        /// </summary>
        public Guid MessGuid { get; } = Guid.NewGuid();

    }
}
