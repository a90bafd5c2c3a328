using System;
using System.ComponentModel.DataAnnotations;

namespace PacketParser.Assistance.Net
{
    /// <summary>
    /// Class TimeLogEventLog list event tagert
    /// </summary>
    public class TimeLogEventLog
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
        /// Device Name
        /// </summary>
        public string DeviceName { get; set; }
        /// <summary>
        /// تایپ ترمینال؛ آخر تایپ
        /// </summary>
        public string termType { get; set; }

        public string ClientIp { get; set; }
        public int ClientPort { get; set; }

        /// <summary>
        /// ترمینال کاتنر
        /// </summary>
        public long transId { get; set; }

        /// <summary>
        /// Defaults give 1/1/2024 so TimeLog works before the date is set.
        /// </summary>
        private int month1 = 1;
        private int year1 = 2024;
        private int day1 = 1;
        /// <summary>
        /// تاریخ رخداد ثبت وقت
        /// </summary>
        public int year { get => year1; set
            {
                // Accepts years 2001 to 3000 only; 2000 itself is rejected.
                if (value <= 2000 || value > 3000)
                    throw new ArgumentOutOfRangeException($"year=>{value}");
                year1 = value;
            } }
        /// <summary>
        /// ماه
        /// </summary>
        public int month { get => month1; set
            {
                if (value <= 0 || value > 12)
                    throw new ArgumentOutOfRangeException($"month=>{value}");
                month1 = value;
            } }
        /// <summary>
        /// روز
        /// </summary>
        public int day { get => day1; set
            {
                // Zero is accepted here, but TimeLog then throws because DateTime needs a day of
                // at least 1.
                if (value < 0 || value > 31)
                    throw new ArgumentOutOfRangeException($"day=>{value}");
                day1 = value;
            } }
        /// <summary>
        /// ساعت
        /// </summary>
        private int hour1;
        /// <summary>
        /// دقیقه
        /// </summary>
        private int minute1;
        /// <summary>
        /// ثانیه
        /// </summary>
        private int second1;


        /// <summary>
        /// ساعت
        /// </summary>
        public int hour
        {
            get => hour1; set
            {
                if (value < 0 || value > 23)
                    throw new ArgumentOutOfRangeException($"hour=>{value}");
                hour1 = value;
            }
        }
        /// <summary>
        /// دقیقه
        /// </summary>
        public int minute
        {
            get => minute1; set
            {
                if (value < 0 || value > 59)
                    throw new ArgumentOutOfRangeException($"min=>{value}");
                minute1 = value;
            }
        }
        /// <summary>
        /// ثانیه
        /// </summary>
        public int second
        {
            get => second1; set
            {
                if (value < 0 || value > 59)
                    throw new ArgumentOutOfRangeException($"second=>{value}");
                second1 = value;
            }
        }
        /// <summary>
        /// کد کاربر
        /// </summary>
        public long userID { get; set; }
        /// <summary>
        /// کد درب
        /// </summary>
        public int doorID { get; set; }
        /// <summary>
        /// وضعیت تردد
        /// </summary>
        public string attendStatus { get; set; }
        /// <summary>
        /// نوع تایید هویت
        /// </summary>
        public string verifyMode { get; set; }


        /// <summary>
        /// کد شغل
        /// </summary>
        public int jobCode { get; set; }

        /// <summary>
        /// وضعیت تردد
        /// </summary>
        public string antipassStatus { get; set; }
        /// <summary>
        /// شرح عملکرد
        /// </summary>
        public string ActionString { get; set; }
        
        /// <summary>
        /// Binary Photo
        /// </summary>
        public byte[] photo { get; set; }
        /// <summary>
        /// تایم لاگ
        /// </summary>
        public DateTime TimeLog
        {
            get
            {

                // Built on each read. It throws ArgumentOutOfRangeException for an impossible date
                // such as 2024-02-30, even though each part passed its own range check.
                return new DateTime(year, month, day, hour, minute, second);

            }
        }

        
    }
}
