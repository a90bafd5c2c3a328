using PacketParser;
using PacketParser.Entities;
using Serilog;
using System;
using System.Linq;

namespace AccountingUi.BarCode
{
    /// <summary>
    /// Cuts a scale label barcode into its fields by a pattern of the same length (the cashier's
    /// barcode settings). The letters are those the settings window lists: A scale number,
    /// B invoice number, C row count, D weight/count, E unit price, F product code, G total,
    /// H control characters, J memory row, K invoice type, L party code, N invoice guid, O party guid,
    /// T date; other letters are skipped.
    /// Each letter is read as the run of barcode characters at its positions.
    /// </summary>
    public class BarcodeSeprator
    {
        public string Barcode { get; }
        public string Pattern { get; }
        public bool IsValid { get; }

        public int ScaleNO { get; }
        public int FactorNO { get; }
        public short RadiCount { get; }
        /// <summary>The D field times the weight coefficient (the settings' "ضریب وزن").</summary>
        public double Weight { get; }
        public decimal UnitPrice { get; }
        public string Code { get; } = "";
        public decimal TotalPrice { get; }
        public int MemoryAddress { get; }
        public Document OrderType { get; }
        public string Tarikh { get; } = "";
        public string TafsilCode { get; } = "";
        public Guid TafsilGuid { get; }
        public Guid OrderGuid { get; }
        /// <summary>The price coefficient the prices on the label are multiplied by (1 when none is set).</summary>
        public decimal PriceZarib { get; } = 1;

        /// <param name="vaznZarib">weight coefficient; 0 or less counts as 1</param>
        /// <param name="priceZarib">price coefficient; 0 or less counts as 1</param>
        /// <param name="control">the H characters the label must carry; empty: not checked</param>
        public BarcodeSeprator(string pattern, string barcode, decimal vaznZarib, decimal priceZarib, string control = "")
        {
            try
            {
                Barcode = barcode?.Trim() ?? "";
                Pattern = pattern?.Trim().ToUpper() ?? "";
                if (Pattern.Length == 0 || Barcode.Length != Pattern.Length)
                    return;
                if (!string.IsNullOrEmpty(control) && Field('H') != control.Trim())
                    return;
                // Every numeric field the pattern holds must be digits.
                if ("ABCDEGJK".Where(ch => Pattern.IndexOf(ch) >= 0).Any(ch => !Field(ch).All(char.IsDigit)))
                    return;

                if (vaznZarib <= 0) vaznZarib = 1;
                if (priceZarib > 0) PriceZarib = priceZarib;
                ScaleNO = Utilities.ParseToInt(Field('A'));
                FactorNO = Utilities.ParseToInt(Field('B'));
                RadiCount = (short)Utilities.ParseToInt(Field('C'));
                Weight = (double)(Utilities.ParseToDecimal(Field('D')) * vaznZarib);
                UnitPrice = Utilities.ParseToDecimal(Field('E')) * PriceZarib;
                Code = Field('F');
                TotalPrice = Utilities.ParseToDecimal(Field('G')) * PriceZarib;
                MemoryAddress = Utilities.ParseToInt(Field('J'));
                OrderType = (Document)Utilities.ParseToInt(Field('K'));
                Tarikh = Field('T');
                TafsilCode = Field('L');
                TafsilGuid = Guid.TryParse(Field('O'), out var tafsilGuid) ? tafsilGuid : Guid.Empty;
                OrderGuid = Guid.TryParse(Field('N'), out var orderGuid) ? orderGuid : Guid.Empty;
                IsValid = true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                IsValid = false;
            }
        }

        private string Field(char ch)
        {
            var start = Pattern.IndexOf(ch);
            if (start < 0) return "";
            var end = Pattern.LastIndexOf(ch);
            return Barcode.Substring(start, end - start + 1).Trim();
        }
    }
}
