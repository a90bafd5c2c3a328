using System.ComponentModel;

namespace PacketParser.Settings.Accounting.Orders.OrderDefaults
{
    public class OrderDefaultSettingBase
    {
        /// <summary>
        /// DefaultValue is only metadata; the initializer actually sets true.
        /// </summary>
        [DefaultValue(true)]
        public bool SanadAffective { get; set; } = true;

        [DefaultValue(true)]
        public bool KardexAffective { get; set; } = true;


    }
}
