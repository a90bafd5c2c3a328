/*
 * A set of on/off switches, each named for a product-related field that may be displayed. All
 * start false except DisplayDate, which is true through its initializer. The DefaultValue
 * attributes restate these starting values and set nothing themselves.
 */
using System.ComponentModel;

namespace PacketParser.Settings.Accounting
{
    public class ProductDisplaySettings
    {
        /// <summary>
        /// False flags need no initializer because bool already defaults to false; the attribute
        /// only records that default.
        /// </summary>
        [DefaultValue(false)]
        public bool DisplayProduct { get; set; }

        [DefaultValue(false)]
        public bool DisplayProductGroup { get; set; }

        [DefaultValue(false)]
        public bool DisplayHesab { get; set; }

        [DefaultValue(false)]
        public bool DisplayPrice { get; set; }

        [DefaultValue(false)]
        public bool DisplayUser { get; set; }

        [DefaultValue(false)]
        public bool DisplayRDescription { get; set; }

        [DefaultValue(false)]
        public bool DisplayDepot { get; set; }

        [DefaultValue(false)]
        public bool DisplaySerial { get; set; }

        [DefaultValue(false)]
        public bool DisplayDescription { get; set; }

        [DefaultValue(false)]
        public bool DisplayNumber { get; set; }

        [DefaultValue(false)]
        public bool DisplayVisitorID { get; set; }

        [DefaultValue(false)]
        public bool DisplayRowSum { get; set; }

        [DefaultValue(false)]
        public bool DisplayUnitPrice { get; set; }

        [DefaultValue(false)]
        public bool DisplayPrice_Visitor { get; set; }

        [DefaultValue(false)]
        public bool DisplaySelectedHesab { get; set; }

        [DefaultValue(false)]
        public bool DisplaySelectedPRD { get; set; }

        [DefaultValue(false)]
        public bool DisplayRowDiscount { get; set; }

        /// <summary>
        /// The only flag that starts on. If the initializer were dropped, the DefaultValue(true)
        /// attribute alone would not make it true.
        /// </summary>
        [DefaultValue(true)]
        public bool DisplayDate { get; set; } = true;

        [DefaultValue(false)]
        public bool DisplayCustGRP { get; set; }

        [DefaultValue(false)]
        public bool DisplayMasir { get; set; }

        [DefaultValue(false)]
        public bool DisplayMaliat { get; set; }

        [DefaultValue(false)]
        public bool DisplayAvarez { get; set; }

    }
}
