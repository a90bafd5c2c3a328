/*
 * Holds one order row tied to a placement, with computed read-only properties that build display
 * text for its number and time and return edit and settlement images.
 */
using EntityCache.Utilities;
using PacketParser;
using System;

namespace EntityCache.Business.OrderDepot.OpenInvoices
{
    public class PlacementOrderRelationReportBusiness
    {
        public int Id2 { get; set; }
        public int DailyOrderNumber { get; set; }
        /// <summary>
        /// For Id2 15 and DailyOrderNumber 3 this gives "15 (3)".
        /// </summary>
        public string Id2ForDisplay { get { return String.Format("{0} ({1})", this.Id2, this.DailyOrderNumber); } }
        public Guid OrderGuid { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// Hour and minute are not zero-padded, so 9:05 shows as "9:5", followed by two spaces and
        /// the result of Calendar.MiladiToShamsi.
        /// </summary>
        public string DateSh { get { return String.Format("{0}:{1}  {2}", this.DateM.Hour, this.DateM.Minute, Calendar.MiladiToShamsi(this.DateM)); } }
        public string TafsilName { get; set; }
        public decimal Discount { get; set; }
        public decimal Tax { get; set; }
        public decimal TotalSum { get; set; }
        public string PlacementTitle { get; set; }
        public Guid PlacementGuid { get; set; }
        /// <summary>
        /// Each read returns ImageResourceManager.OpenInvoiceEdit; nothing is stored on the row.
        /// </summary>
        public byte[] EditImage { get { return ImageResourceManager.OpenInvoiceEdit; } }
        public byte[] SettlementImage { get { return ImageResourceManager.OpenInvoiceSettlement; } }
    }
}
