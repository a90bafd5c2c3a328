/*
 * Parses a comma-separated sale slip from a scale into header fields and item lines, then marks it
 * valid when the item count and price sum agree with the header. The parameterless constructor
 * leaves every field for callers to fill.
 */
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PacketParser.Scale.Entities
{
    public class FactorModel
    {
        public string MemoryNumber { get; set; }

        public string Time { get; set; }

        public string Date { get; set; }

        public string ScaleName { get; set; }

        public string Cashier { get; set; }

        public string Number { get; set; }

        public string SumTotal { get; set; }

        public List<FactorItemModel> Items { get; set; }

        public string Off { get; set; }

        public string ProductCount { get; set; }


        public string SumAll { get; set; }

        public string Tax { get; set; }

        public bool FactorValid { get; set; }

        // What the scale data layers (005 ScaleDal's Dibal and Radin mappers) fill from a sale read from the scale's database:
        // the sums as the scale printed them, the scale's number and the sale's time, which marking the sale as read sends back.
        public string SumAghalmOnScale { get; set; }
        public string SumTotalOnScale { get; set; }
        public string DiscountOnScale { get; set; }
        public string TaxOnScale { get; set; }
        public byte ScaleNo { get; set; }
        public DateTime DateM { get; set; }

        public FactorModel(string data)
        {
            CreateFactorModel(data);
        }

        public FactorModel()
        {
        }

        /// <summary>
        /// Header fields come from positions 0 to 10 of the split text; last_n records the step
        /// reached, so the error log shows where parsing stopped.
        /// </summary>
        private void CreateFactorModel(string data)
        {
            int last_n = 1;
            // This runs outside the try, so null data throws to the caller instead of being
            // logged.
            string[] arr = data.Replace("@", "").Replace("$", "").Split(new char[] { ',' });
            try
            {
                last_n = 2;
                MemoryNumber = arr[0];
                last_n = 3;
                // Time needs at least four characters, so "1432" becomes "14:32"; Date needs at
                // least six and is shown as xx/xx/xx. Shorter fields throw and end parsing here.
                this.Time = arr[1].Substring(0, 2) + ":" + arr[1].Substring(2, 2); last_n = 4;
                this.Date = arr[2].Substring(0, 2) + "/" + arr[2].Substring(2, 2) + "/" + arr[2].Substring(4, 2); last_n = 5;
                this.ScaleName = arr[3]; last_n = 6;
                Cashier = arr[4]; last_n = 7;
                Number = arr[5]; last_n = 8;
                SumTotal = arr[6]; last_n = 9;
                this.ProductCount = arr[7] ?? ""; last_n = 10;
                Tax = arr[8]; last_n = 11;
                Off = arr[9]; last_n = 12;
                SumAll = arr[10]; last_n = 13;
                Items = new List<FactorItemModel>(); last_n = 14;

                int i = 0; last_n = 15;
                int c = 0; last_n = 16;
                // j is pre-incremented, so items start at position 12 and position 11 is skipped.
                // Each pass reads five fields, and a trailing group shorter than five is ignored.
                // Example: 17 fields give one item from 12 to 16, and 22 fields give a second item
                // from 17 to 21.
                for (int j = 11; j + 5 < arr.Count();)
                {
                    last_n = 17;
                    this.Items.Add(new FactorItemModel { MemoryNumber = arr[++j], WeightOrCount = arr[++j], UnitPrice = arr[++j], Price = arr[++j], ProductCode = arr[++j] });
                    last_n = 18;
                    i++;
                }
                last_n = 19;
                foreach (var z in Items)
                {
                    last_n = 20;
                    c += Utilities.ParseToInt(z.Price, 0);
                }
                last_n = 21;
                // Valid only when the parsed item count equals ProductCount and the summed Prices
                // are within 99 of SumTotal. Example: prices 1200 and 850 against 2100 differ by
                // 50 and pass.
                if (i == Utilities.ParseToInt(this.ProductCount, 0))
                {
                    last_n = 22;
                    if (Math.Abs(c - Utilities.ParseToInt(this.SumTotal, 0)) < 100)
                    {
                        last_n = 23;
                        this.FactorValid = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Fields set before the failure keep their values and FactorValid stays false; a
                // slip with too few fields ends up here as an index error.
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{last_n}//Data:{data}");
            }
        }
    }
}
