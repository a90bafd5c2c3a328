/*
 * Holds a barcode Format, a ControlChar, a ZaribRial factor starting at 1 and a Status flag
 * starting false.
 */
using System.ComponentModel;

namespace PacketParser.Settings.Accounting
{
   public class TotalBarcodes
   {
      public string Format { get; set; }
      public string ControlChar { get; set; }
      [DefaultValue(1)]
      public double ZaribRial { get; set; } = 1;
      [DefaultValue(false)]
      public bool Status { get; set; }
   }
}
