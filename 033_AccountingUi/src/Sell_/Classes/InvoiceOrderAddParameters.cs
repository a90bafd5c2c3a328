using System;

namespace AccountingUi.Sell_.Classes
{
    /// <summary>
    /// One product line to add to an order (the kiosk's AddDetAsync): the product, its unit price and
    /// quantity, and the discount and tax percents to apply to the line.
    /// </summary>
    public class InvoiceOrderAddParameters
    {
        public Guid ProductGuid { get; set; }
        public decimal UnitPrice { get; set; }
        public decimal Quantity { get; set; }
        public decimal DiscountPercent { get; set; }
        public decimal TaxPercent { get; set; }
    }
}
