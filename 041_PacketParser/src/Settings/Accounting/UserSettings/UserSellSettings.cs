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
        /// <summary>A sale of this cashier waits for the user's acceptance.</summary>
        public bool WaitForUserAccept { set; get; }
        /// <summary>The scale whose weight the sale window reads; null: none.</summary>
        public PacketParser.Scale.MicroScaleInfo? ScaleInfoForReadWeight { set; get; }
    }
}
