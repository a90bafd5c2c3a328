namespace EntityCache.Business.Report
{
    /// <summary>
    /// Totals of one period for the manager's SMS: sales and discounts of the active sale invoices,
    /// cash and bank receipts, and the count and sum of the received cheques that are not cancelled.
    /// </summary>
    public class PayamakManage
    {
        public decimal SumSell { get; set; }
        public decimal SumDiscount { get; set; }
        public decimal SumNaghdi { get; set; }
        public decimal SumBank { get; set; }
        public decimal CheckSum { get; set; }
        public int CheckCount { get; set; }
    }
}
