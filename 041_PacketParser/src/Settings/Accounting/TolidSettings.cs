using PacketParser.Settings.Accounting.Orders.OrderDefaults;

namespace PacketParser.Settings.Accounting
{
    /// <summary>
    /// Inherits SanadAffective and KardexAffective, both true unless set otherwise.
    /// </summary>
    public class TolidSettings : OrderDefaultSettingBase
    {
        public TolidSettings()
        {
        }
    }
}
