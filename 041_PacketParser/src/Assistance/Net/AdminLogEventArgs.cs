using System;

namespace PacketParser.Assistance.Net
{
    /// <summary>
    /// Class AdminLogEventArgs
    /// </summary>
    public class AdminLogEventArgs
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
        /// کد ادمین
        /// </summary>
        public long adminID { get; set; }
        /// <summary>
        /// کد کاربر
        /// </summary>
        public long userID { get; set; }
        /// <summary>
        /// عملیات انجام شده
        /// </summary>
        public string action { get; set; }
        /// <summary>
        /// نتیجه
        /// </summary>
        public int result { get; set; }


        /// <summary>
        /// تاریخ ورود
        /// </summary>
        public DateTime Logtime
        {
            get
            {

                // Built from the six parts on each read; an invalid combination throws
                // ArgumentOutOfRangeException.
                return new DateTime(year, month, day, hour, minute, second);

            }
        }

        
    }
}
