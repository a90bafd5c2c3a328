/*
 * Describes one checked entry by EntityGuid and DetailGuid, with IsDebit and ReportType choosing
 * its side and report. Status is fixed at false and has no setter.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities.Accounting
{
    public class CheckedSave : ICheckedSave
    {
        public Guid EntityGuid { get; set; }
        public Guid DetailGuid { get; set; }
        public bool IsDebit { get; set; }
        public checkedTablReportType ReportType { get; set; }
        public DateTime DateM { get; set; }
        public DateTime Modified { get; set; }
        public bool Status => false;
        public Guid Guid { get; set; }
    }
}
