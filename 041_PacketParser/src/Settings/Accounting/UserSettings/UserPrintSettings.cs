/*
 * Per-user printing options held as plain properties with no logic. The counts OrderSellCountPrint
 * and ReceptionCountPrint start at 1 and are not range-checked, and PrintWidth is a short that
 * starts at 360.
 */
using PacketParser.Entities;
using System.ComponentModel;
namespace PacketParser.Settings.Accounting.UserSettings
{
    public class UserPrintSettings
    {
        [DefaultValue((short)360)]
        public short PrintWidth { get; set; } = 360;
        [DefaultValue(false)]
        public bool IsBehpardakhtPrintEnable { get; set; }
        [DefaultValue(true)]
        public bool IsPrintEnable { get; set; } = true;
        /// <summary>
        /// PrinterType has no initializer, so a new instance holds the enum's zero value whatever
        /// the attribute names.
        /// </summary>
        [DefaultValue(PacketParser.Entities.ENPrintType.AllA4Printers)]
        public PacketParser.Entities.ENPrintType PrinterType { get; set; }
        [DefaultValue(false)]
        public bool ShowPreview { get; set; }
        [DefaultValue(false)]
        public bool ShowDesign { get; set; }
        [DefaultValue(1)]
        public int OrderSellCountPrint { get; set; } = 1;
        [DefaultValue(false)]
        public bool AutoPrintAfterAdd { get; set; }
        /// <summary>
        /// AutoPrintAfterUpdate has no attribute or initializer and starts false, like
        /// AutoPrintAfterAdd.
        /// </summary>
        public bool AutoPrintAfterUpdate { get; set; }
        [DefaultValue(1)]
        public int ReceptionCountPrint { get; set; } = 1;
        [DefaultValue(false)]
        public bool PrintCheckAghsat { get; set; }
        [DefaultValue(true)]
        public bool AskWouldYouLikeToPrint { get; set; } = true;
        [DefaultValue(ENFRMPrint.DisplayForAll)]
        public ENFRMPrint FRMPrint { get; set; } = ENFRMPrint.DisplayForAll;
        /// <summary>
        /// These three strings have no initializer, so they start null, unlike the empty-string
        /// defaults used elsewhere in these settings.
        /// </summary>
        public string HeadFont { get; set; }
        public string BodyFont { get; set; }
        public string FactorType { get; set; }
    }
}
