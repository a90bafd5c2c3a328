/*
 * Nine boolean display toggles with no logic; every one starts false except DisplayDate.
 */
using System.ComponentModel;

namespace PacketParser.Settings.Accounting.UserSettings
{
    public class UserProductCustomerReportSettings
    {
        /// <summary>
        /// DefaultValue(false) only documents the default; the value is false because a bool starts
        /// false, not because of the attribute.
        /// </summary>
        [DefaultValue(false)]
        public bool DisplayProduct { get; set; }
        [DefaultValue(false)]
        public bool DisplayProductGroup { get; set; }
        [DefaultValue(false)]
        public bool DisplayCustomer { get; set; }
        [DefaultValue(false)]
        public bool DisplayPrice { get; set; }
        [DefaultValue(false)]
        public bool DisplayCashier { get; set; }
        [DefaultValue(false)]
        public bool DisplayDepot { get; set; }
        [DefaultValue(false)]
        public bool DisplaySerial { get; set; }
        [DefaultValue(false)]
        public bool DisplayDescription { get; set; }
        /// <summary>
        /// The initializer sets true; the attribute only describes that value for designers and
        /// serializers.
        /// </summary>
        [DefaultValue(true)]
        public bool DisplayDate { get; set; } = true;
    }
}
