namespace Sms_Ban.Business
{
    /// <summary>
    /// SIM card details, with the number always kept in normalized local form.
    /// </summary>
    public class SimInfo
    {
        /// <summary>
        /// Starts empty; assignments pass through FixMobileNumber, so an unrecognised number is
        /// stored as an empty string rather than the raw input.
        /// </summary>
        private string _simNumber = "";
        /// <summary>
        /// شماره تلفن مربوط به سیم کارت
        /// </summary>
        public string SimNumber { get { return _simNumber; } set { _simNumber = Utility.FixMobileNumber(value); } }
        /// <summary>
        /// شرکت مخابرات مربوط به صحیح کارت
        /// </summary>
        public OperatorEnum SimOperator { get; set; } = OperatorEnum.UnKnown;
        /// <summary>
        /// نام شرکت مخابرات مربوط به سیم کارت
        /// </summary>
        public string SimOperatorName { get { return SimOperator.ToString(); } }
        /// <summary>
        /// اعتبار ریالی سیم کارت
        /// </summary>
        public decimal Credit { get; set; }
        /// <summary>
        /// حداکثر تعداد پیام های روزانه ارسال شده از یک سیم کارت خاص
        /// </summary>
        public int MaxCountDailySendSms { get; set; } = 70;
        /// <summary>
        ///  تعداد پیام های روزانه ارسال شده از یک سیم کارت خاص
        /// </summary>
        public int TodaySentCount { get; }
    }
}
