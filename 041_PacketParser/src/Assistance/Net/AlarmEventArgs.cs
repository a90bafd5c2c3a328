using System;

namespace PacketParser.Assistance.Net
{
    /// <summary>
    /// Class AlarmEventArgs
    /// </summary>
    public class AlarmEventArgs
    {
        /// <summary>
        /// ترمینال آیدی
        /// </summary>
        public int termId { get; set; }
        /// <summary>
        /// شماره سریال ترمینال
        /// </summary>
        public string serialNumber { get; set; }
        /// <summary>
        /// تایپ ترمینال؛ آخر تایپ
        /// </summary>
        public string termType { get; set; }
        /// <summary>
        /// ترمینال کاتنر
        /// </summary>
        public int transId { get; set; }
        /// <summary>
        /// تاریخ رخداد ثبت وقت
        /// </summary>
        public int year { get; set; }
        /// <summary>
        /// ماه
        /// </summary>
        public int month { get; set; }
        /// <summary>
        /// روز
        /// </summary>
        public int day { get; set; }
        /// <summary>
        /// ساعت
        /// </summary>
        public int hour { get; set; }
        /// <summary>
        /// دقیقه
        /// </summary>
        public int minute { get; set; }
        /// <summary>
        /// ثانیه
        /// </summary>
        public int second { get; set; }
        /// <summary>
        /// کد کاربر
        /// </summary>
        public long userID { get; set; }
        /// <summary>
        /// کد درب
        /// </summary>
        public int doorID { get; set; }
        /// <summary>
        /// نوع هشدار
        /// </summary>
        public string alarmType { get; set; }






        /// <summary>
        /// تایم لاگ
        /// </summary>
        public DateTime TimeLog
        {
            get
            {

                // Throws ArgumentOutOfRangeException if the parts do not form a valid date and
                // time.
                return new DateTime(year, month, day, hour, minute, second);

            }
        }
       
        
    }
}
