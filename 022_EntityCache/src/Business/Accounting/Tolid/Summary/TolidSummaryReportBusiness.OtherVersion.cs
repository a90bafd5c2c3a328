/*
 * Holds one row of a summary listing, as returned by TolidSummaryBusiness.GetAllAsync, with DateSh
 * worked out from DateM on each read.
 */
using PacketParser;
using System;

namespace EntityCache.Business.Accounting.Tolid.Summary
{
    public class TolidSummaryReportBusiness
    {
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh => Calendar.MiladiToShamsi(this.DateM);
        public int Id2 { get; set; }
        public string Description { get; set; }
        public Guid CashierGuid { get; set; }
        public string CashierName { get; set; }
    }
}
