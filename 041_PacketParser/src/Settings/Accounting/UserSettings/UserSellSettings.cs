using System.ComponentModel;

namespace PacketParser.Settings.Accounting.UserSettings
{
    /// <summary>
    /// Sell settings. Listening to the scale is off by default.
    /// </summary>
    public class UserSellSettings
    {
        [DefaultValue(false)]
        public bool ScaleListenEnable { set; get; }
    }
}
