using System;


namespace PacketParser.Assistance.Net
{
    /// <summary>
    /// Ping record from a terminal. pingTime is not stored; every read returns the current clock.
    /// </summary>
    public  class PingEventLog
    {
        /// <summary>
        /// زمان پینگ
        /// </summary>
        public DateTime pingTime=> DateTime.Now;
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
        

        
    }
}
