/*
 * One report row for an invoice and its placement: it stores amounts and identifiers, derives
 * display text and the unpaid balance, and picks a status icon from those amounts.
 */
using PacketParser;
using System;

namespace EntityCache.Business.OrderDepot.OpenInvoices
{
    public class PlacementOrderRelationReportBusiness
    {
        public int Id2 { get; set; }

        public int DailyOrderNumber { get; set; }

        /// <summary>
        /// For example, Id2 12 and DailyOrderNumber 3 give "12 (3)".
        /// </summary>
        public string Id2ForDisplay => $"{Id2} ({DailyOrderNumber})";

        public Guid OrderGuid { get; set; }

        public DateTime DateM { get; set; }

        /// <summary>
        /// Hour and minute are not zero-padded, so 9:05 shows as "9:5".
        /// </summary>
        public string DateSh => $"{DateM.Hour}:{DateM.Minute}  {Calendar.MiladiToCalture(DateM)}";

        public string TafsilName { get; set; }

        public decimal Discount { get; set; }

        public decimal Tax { get; set; }

        public decimal TotalSum { get; set; }

        public decimal TotalReceptionSum { get; set; }

        /// <summary>
        /// This is negative when receptions exceed TotalSum.
        /// </summary>
        public decimal Remain => TotalSum - TotalReceptionSum;

        public string PlacementTitle { get; set; }

        public Guid PlacementGuid { get; set; }

        public byte[] EditImage => EntityCache.Utilities.ImageResourceManager.OpenInvoiceEdit;

        public byte[] SettlementImage
        {
            get
            {
                if (Remain == 0) return Utilities.ImageResourceManager.OpenInvoiceSettlement;

                // Partly paid: TotalSum 100 and TotalReceptionSum 40 give Remain 60, so the
                // not-settled icon is used. A negative Remain, or nothing received, falls through
                // to not-received.
                if (TotalSum > 0 && Remain > 0 && TotalReceptionSum > 0)
                    return Utilities.ImageResourceManager.OpenInvoiceNotSettled;
                else
                    return Utilities.ImageResourceManager.OpenInvoiceNotReceived;

            }
        }
    }
}
