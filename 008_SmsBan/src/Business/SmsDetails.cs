namespace Sms_Ban.Business
{
    /// <summary>
    /// Record of a message or delivery report read from the modem; most fields stay as raw strings
    /// as they arrive.
    /// </summary>
    public class SmsDetails
    {
        /// <summary>
        /// شماره پیام
        /// </summary>
        public int messageNumber { get; set; }
        /// <summary>
        /// 0	Short message delivered successfully
        /// 1	Forwarded but status unknown
        /// 2	Replaced
        /// 20	Congestion still trying
        /// 21	Recipient busy still trying
        /// 22	No response recipient still trying
        /// 23	Service rejected still trying
        /// 24	QOS not available still trying
        /// 25	Recipient error still trying
        /// 40	RPC Error
        /// 41	Incompatible destination
        /// 42	Connection rejected
        /// 43	Not obtainable
        /// 44	QOS not available
        /// 45	No internetworking available
        /// 46	Message expired
        /// 47	Message deleted by sender
        /// 48	Message deleted by SMSC
        /// 49	Does not exist
        /// </summary>
        public DeliveryStateEnum DeliveryState { get { int.TryParse(TP_ST, out int state); return (DeliveryStateEnum)state; } }
        ///<summary>
        /// شماره پیام
        ///</summary>
        public int TP_Indx { get; set; }
        ///<summary>
        /// شناسه‌ پروتکل
        ///</summary>
        public string TP_PID { get; set; }
        /// <summary>
        /// دیLA کد طرح
        /// </summary>
        public string TP_DCS { get; set; }
        /// <summary>
        /// زمان اعتبار‌
        /// </summary>
        public string TP_VP { get; set; }
        /// <summary>
        /// تاریخ توزبع -ST
        /// </summary>
        public string TP_ST { get; set; }
        /// <summary>
        /// شماره مرجع
        /// </summary>
        public string S_Reference { get; set; }
        /// <summary>
        /// نوع فرستادن
        /// </summary>
        public string SMS_Type { get; set; }
        /// <summary>
        /// شماره مخاطب
        /// </summary>
        public string Tel_Number { get; set; }
        /// <summary>
        /// سانتر پیام SMS
        /// </summary>
        public string SMS_Center { get; set; }
        /// <summary>
        /// زمان دریافت پیام-TSTAMP
        /// </summary>
        public string Time_stamp { get; set; }
        /// <summary>
        /// زمان توزبع پیام-SST
        /// </summary>
        public string S_Discharge { get; set; }
        /// <summary>
        /// تعداد بخش های تشکیل دهنده پیام
        /// </summary>
        public string All_Part { get; set; }
        /// <summary>
        /// شماره بخشی که پیام دریافت شده مربوط به آن است
        /// </summary>
        public string Part_NO { get; set; }
        /// <summary>
        /// متن پیام
        /// </summary>
        public string SMS_Text { get; set; }
        /// <summary>
        /// نتیجه پیدا کردن متن پیام
        /// </summary>
        public string Res { get; set; }
        /// <summary>
        /// شماره ارسال کننده (شماره ای که پیام رسان به آن زنگ زده است)
        /// </summary>
        public string GsmNumber { get; set; }
    }
}
