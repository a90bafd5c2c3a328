using System;
using PacketParser;
using PacketParser.Entities;

namespace EntityCache.Business.Accounting.DepotReceipt
{
    /// <summary>
    /// One row of the depot receipt list that a DepotReceiptFilter returns. DateSh is computed
    /// from DateM on each read.
    /// </summary>
    public class DepotReceiptReportBusiness
    {
        public Guid Guid { get; set; }
        public EnDepotReceiptType Type { get; set; }
        public int Id2 { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public string Description { get; set; }
    }
}
