/*
 * One line of a parsed sale slip, kept as the strings the scale sent, with the accounting prices
 * alongside.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.Scale.Entities
{
    public class FactorItemModel
    {
        private string _memoryNumber;

        public string MemoryNumber
        {
            // Each read subtracts 11000 from a value above 11000 and stores the result, so reading
            // changes state: "11025" reads as "25", while "22050" reads as "11050" first and "50"
            // on the next read. Exceptions are logged and the stored text is returned.
            get
            {
                try
                {
                    if (Utilities.ParseToLong(_memoryNumber, 0) > 11000)
                    {
                        _memoryNumber = (Utilities.ParseToLong(_memoryNumber, 0) - 11000).ToString();
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return _memoryNumber;
            }
            set
            {
                _memoryNumber = value;
            }
        }

        public string WeightOrCount { get; set; }

        public string UnitPrice { get; set; }

        public string Price { get; set; }

        public string ProductCode { get; set; }

        // The line's unit price and row sum as the scale printed them, and as the accounting program priced them.
        public string UnitPriceOnScale { get; set; }
        public decimal UnitPriceOnAccounting { get; set; }
        public string RowSumOnScale { get; set; }
        public decimal RowSumOnAccounting { get; set; }
    }
}
