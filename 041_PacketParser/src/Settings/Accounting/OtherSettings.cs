namespace PacketParser.Settings.Accounting
{
    /// <summary>
    /// سایر تنظیمات نرم افزار ابتدایی مفید
    /// </summary>
    public class OtherSettings
    {
        /// <summary>
        /// تنظیمات ساعت
        /// </summary>
        public ClockSettings ClockSettings { get; set; } = new ClockSettings();

        /// <summary>
        /// تنظیمات پشتیبان گیری
        /// </summary>
        public BackUpSettings BackUpSettings { get; set; } = new BackUpSettings();

        /// <summary>
        /// تنظیمات فرمت عدد
        /// </summary>
        public NumberFormatSettings NumberFormat { get; set; } = new NumberFormatSettings();

        /// <summary>
        /// تنظیمات نمایش پنجره قبل از اجرای برنامه
        /// </summary>
        public ShowDialogWindowSettings ShowDialogWindow { get; set; } = new ShowDialogWindowSettings();

        /// <summary>
        /// تنظیمات جزئی سیستم
        /// </summary>
        public WizardConfigSettings WizardConfig { get; set; } = new WizardConfigSettings();
    }
}
