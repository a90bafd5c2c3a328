/*
 * Result of one discount step: its Ordinal, percent, discount amount and the sum after it.
 */
namespace PacketParser.BusinessLayer.Models.Order
{
    public class OrderDetailDiscountStepResult
    {
        public short Ordinal { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal DiscountPrice { get; set; }
        public decimal SumAfterDiscount { get; set; }
    }
}
