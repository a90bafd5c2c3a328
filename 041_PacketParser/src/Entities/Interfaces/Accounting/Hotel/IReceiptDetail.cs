/*
 * Declares a receipt detail line with a start and end date, per-night price, extra count and
 * price, a penalty, and paired amount and percent fields for tax, Avarez and discount.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.Hotel
{
    public interface IReceiptDetail:IHasGuid,IHasModified,IHasStatus,IHasJustGuid,IHasMasterGuid
    {
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        decimal Tax { get; set; }
        decimal TaxPercent { get; set; }
        decimal Avarez { get; set; }
        decimal AvarezPercent { get; set; }
        decimal Discount { get; set; }
        decimal DiscountPercent { get; set; }
        decimal ExtraPrice { get; set; }
        /// <summary>
        /// Unlike IReceipt.Penalty, this Penalty is settable.
        /// </summary>
        decimal Penalty { get; set; }
        decimal PricePerNight { get; set; }
        int ExtraCount { get; set; }
    }
}
