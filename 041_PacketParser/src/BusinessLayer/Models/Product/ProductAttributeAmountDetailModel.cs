/*
 * One cell of an attribute amount grid. AmountForDisplay formats Amount through
 * Utilities.NpToString with "N0" on every read.
 */
using PacketParser.Entities;

namespace PacketParser.BusinessLayer.Models.Product
{
    public class ProductAttributeAmountDetailModel
    {
        public string ColumnAttributeValue { get; set; }
        public decimal Amount { get; set; }
        public string AmountForDisplay { get { return Utilities.NpToString(this.Amount, "N0"); } }
    }
}
