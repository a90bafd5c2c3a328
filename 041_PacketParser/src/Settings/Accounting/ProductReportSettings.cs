/*
 * Display switches in which DisplayProduct, DisplayHesab and DisplayDate start on and the rest
 * start off.
 */
using System.ComponentModel;

namespace PacketParser.Settings.Accounting
{
    public class ProductReportSettings
    {
        /// <summary>
        /// Each true flag needs its initializer; the DefaultValue(true) attribute only declares the
        /// default.
        /// </summary>
        [DefaultValue(true)]
        public bool DisplayProduct { get; set; } = true;
        [DefaultValue(true)]
        public bool DisplayHesab { get; set; } = true;

        [DefaultValue(false)]
        public bool DisplayProductGroup { get; set; }

        [DefaultValue(false)]
        public bool DisplayPrice { get; set; }

        [DefaultValue(false)]
        public bool DisplayUser { get; set; }

        [DefaultValue(false)]
        public bool DisplayDepot { get; set; }

        [DefaultValue(false)]
        public bool DisplaySerial { get; set; }

        [DefaultValue(false)]
        public bool DisplayDescription { get; set; }

        [DefaultValue(false)]
        public bool DisplayNumber { get; set; }
        [DefaultValue(true)]
        public bool DisplayDate { get; set; } = true;
    }
}
