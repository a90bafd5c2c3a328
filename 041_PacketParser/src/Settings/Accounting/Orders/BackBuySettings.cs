using PacketParser.Settings.Accounting.Orders.OrderDefaults;

namespace PacketParser.Settings.Accounting.Orders
{
    /// <summary>
    /// Inherits SanadAffective and KardexAffective, both true unless set otherwise.
    /// </summary>
    public class BackBuySettings : OrderDefaultSettingBase
    {
        public BackBuySettings()
        {
        }
    }
}
