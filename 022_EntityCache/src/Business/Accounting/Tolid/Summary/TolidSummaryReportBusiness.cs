/*
 * A flat row for summary lists returned by TolidSummaryBusiness.GetAllAsync. DateSh is recomputed
 * from DateM by Calendar.MiladiToShamsi on every read.
 */
using System;
using PacketParser;
using PacketParser.Entities.Interfaces.Accounting.Tolid.Summary;

namespace EntityCache.Business.Accounting.Tolid.Summary
{
    public class TolidSummaryReportBusiness
    {
        public Guid Guid { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh => Calendar.MiladiToShamsi(DateM);
        public int Id2 { get; set; }
        public string Description { get; set; }
        public Guid CashierGuid { get; set; }
        public string CashierName { get; set; }
    }
}
