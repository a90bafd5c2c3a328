/*
 * Per-user barcode reading options kept as a plain property bag with no logic. Slots 1 to 3 each
 * pair an enable flag with an int Vahed and the strings Format, Vazn and Ctrl. Slots T1 to T3 and
 * T_Sell each pair an enable flag with a Format, an int Mablagh and a Contorol string. Every
 * enable flag starts true, but only Format1 and FormatT1 start with a non-empty pattern, so the
 * other slots hold no format until one is set.
 */
using System.ComponentModel;
namespace PacketParser.Settings.Accounting.UserSettings
{
    public class UserBarcodeSettings
    {
        public bool Barcode1 { set; get; } = true;
        public bool Barcode2 { set; get; } = true;
        public bool Barcode3 { set; get; } = true;
        /// <summary>
        /// The Vahed values have no initializer, so they start at 0.
        /// </summary>
        public int Vahed1 { set; get; }
        public int Vahed2 { set; get; }
        public int Vahed3 { set; get; }
        public string BarcodeVoiceSTR { set; get; } = "";
        public string Format1 { set; get; } = "HHFFFFFDDDDDI";
        public string Format2 { set; get; } = "";
        public string Format3 { set; get; } = "";
        public string Vazn1 { set; get; } = "";
        public string Vazn2 { set; get; } = "";
        public string Vazn3 { set; get; } = "";
        public string Ctrl1 { set; get; } = "";
        public string Ctrl2 { set; get; } = "";
        public string Ctrl3 { set; get; } = "";
        public bool BarcodeT1 { set; get; } = true;
        public string FormatT1 { set; get; } = "AAJJJJBBBBTTTTTTCCGGGGGGGG";
        /// <summary>
        /// DefaultValue does not assign anything; the initializer is what makes a new instance hold
        /// 1. Serializers that honour the attribute may leave out a property equal to it, so the
        /// attribute and the initializer have to be changed together.
        /// </summary>
        [DefaultValue(1)]
        public int MablaghT1 { set; get; } = 1;
        public string ContorolT1 { set; get; } = "";
        public bool BarcodeT2 { set; get; } = true;
        public string FormatT2 { set; get; } = "";
        [DefaultValue(1)]
        public int MablaghT2 { set; get; } = 1;
        public string ContorolT2 { set; get; } = "";
        public bool BarcodeT3 { set; get; } = true;
        public string FormatT3 { set; get; } = "";
        [DefaultValue(1)]
        public int MablaghT3 { set; get; } = 1;
        public string ContorolT3 { set; get; } = "";
        public bool BarcodeT_Sell { set; get; } = true;
        public string FormatT_Sell { set; get; } = "";
        [DefaultValue(1)]
        public int MablaghT_Sell { set; get; } = 1;
        public string ContorolT_Sell { set; get; } = "";
        // Read and written by the accounting settings window (FrmSettings).
        public PacketParser.Entities.EnOrderBarcodeDetect OrderBarcodeDetect { get; set; }
    }
}
