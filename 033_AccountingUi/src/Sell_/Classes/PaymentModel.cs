using System;

namespace AccountingUi.Sell_.Classes
{
    /// <summary>
    /// A card payment the kiosk sends to the bank terminal: the sum, the cashier who takes it, the
    /// customer (tafsil) and order it pays, and the text that describes it.
    /// </summary>
    public class PaymentModel
    {
        public decimal Sum { get; set; }
        public Guid CashierGuid { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid OrderGuid { get; set; }
        public string Description { get; set; }
    }
}
