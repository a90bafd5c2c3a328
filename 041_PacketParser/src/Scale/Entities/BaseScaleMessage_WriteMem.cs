/*
 * A pending write of one product into a scale memory, with its price, weighed flag, expiry and
 * retry bookkeeping; the Barcode setter turns every assigned value into a 13-character result.
 */
using PacketParser.Scale.Entities.Interfaces;
using Serilog;
using System;

namespace PacketParser.Scale.Entities
{
    public class BaseScaleMessage_WriteMem : IScaleMessage_WriteMem
    {
        private string barcode;

        public string Barcode
        {
            get => barcode;
            // Cleans the value with Text.RemoveNoNumbers, keeps its first 12 characters and
            // appends the check digit from Utilities.Checksum_EAN13Barcode, so longer input is cut
            // and a differing final digit is replaced. Fewer than 12 characters give a fixed
            // thirteen-character placeholder. A warning is logged only when the raw input had
            // exactly 13 characters and differs from the result, so a 14-character input is cut
            // silently. Any exception is logged and the previous barcode kept.
            set
            {
                try
                {
                    var original = value;
                    value = Text.RemoveNoNumbers(value);
                    if (value.Length < 12) { barcode = "0000000000000"; return; }
                    var b12 = value.Substring(0, 12);
                    string check = PacketParser.Utilities.Checksum_EAN13Barcode(b12).ToString();
                    barcode = (b12 + check);
                    if (original.Length == 13 && original != barcode)
                    {
                        Log.Warning($"Original({original}) calculated barcode({barcode})");
                    }
                }
                catch (Exception ex) { Log.Error(ex, ""); }
            }
        }

        public string Code { get; set; }

        public DateTime DateM { get; set; }

        /// <summary>
        /// Converted through Calendar.MiladiToCalture, whereas the report entities use
        /// MiladiToShamsi.
        /// </summary>
        public string DateSh => Calendar.MiladiToCalture(DateM);

        public DateTime ExpireDate { get; set; }

        public int Id { get; set; }

        public short MaxTryCount { get; set; }

        public int MemNo { get; set; }

        public string Name { get; set; }

        public DateTime NextTry { get; set; }

        public string Parameter1 { get; set; }

        public string Parameter2 { get; set; }

        public string Parameter3 { get; set; }

        public string Parameter4 { get; set; }

        public double Parsang { get; set; }

        public int ScaleId { get; set; }

        public short St { get; set; }

        public short TryCount { get; set; }

        public decimal UnitPrice { get; set; }

        public bool Vazni { get; set; }
    }
}
