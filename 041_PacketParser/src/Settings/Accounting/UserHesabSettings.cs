using System.ComponentModel;

namespace PacketParser.Settings.Accounting
{
    /// <summary>
    ///     تنظیمات کاربر در تشکیل حساب های سیستمی نرم افزار ابتدایی مفید
    /// </summary>
    public class UserHesabSettings
    {
        /// <summary>
        /// All four flags start true, both here and in their attributes.
        /// </summary>
        [DefaultValue(true)]
        public bool KolDateSh { get; set; } = true;

        [DefaultValue(true)]
        public bool KolCode { get; set; } = true;

        [DefaultValue(true)]
        public bool MoeinCode { get; set; } = true;

        [DefaultValue(true)]
        public bool MoeinDateSh { get; set; } = true;
    }
}
