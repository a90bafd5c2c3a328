using System.ComponentModel;

namespace PacketParser.Settings.Accounting
{
    /// <summary>
    /// تنظیمات انبار نرم افزار ابتدایی مفید
    /// </summary>
    public class DepotSettings
    {
        /// <summary>
        /// Enable and FactorVisible start true both here and in the attribute, so serializers that
        /// omit default values leave them out while they are true.
        /// </summary>
        [DefaultValue(true)]
        public bool Enable { get; set; } = true;

        [DefaultValue(true)]
        public bool FactorVisible { get; set; } = true;

        /// <summary>
        /// نام انبار پیش فرض اول
        /// </summary>
        public short DefaultDepot1 { get; set; }

        /// <summary>
        /// نام انبار پیش فرض دوم
        /// </summary>
        public short DefaultDepot2 { get; set; }
    }
}
