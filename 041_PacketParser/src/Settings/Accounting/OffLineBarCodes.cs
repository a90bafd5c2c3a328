/*
 * Holds an offline barcode Format and ControlChar, ZaribRial and ZaribVazn both defaulting to 1,
 * and a Status flag defaulting to false.
 */
using System.ComponentModel;

namespace PacketParser.Settings.Accounting
{
    public class OffLineBarCodes
    {
        public string Format { get; set; }
        public string ControlChar { get; set; }
        [DefaultValue(1)]
        public double ZaribRial { get; set; } = 1;
        [DefaultValue(1)]
        public double ZaribVazn { get; set; } = 1;
        [DefaultValue(false)]
        public bool Status { get; set; }
    }
}
