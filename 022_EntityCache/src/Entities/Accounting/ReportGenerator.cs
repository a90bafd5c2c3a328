/*
 * Holds a report definition as Rpt text with an int Version and a LastUpdate time. Status is fixed
 * at false and cannot be set.
 */
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities.Accounting
{
    public class ReportGenerator : IReportGenerator
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public string Rpt { get; set; }
        public int Version { get; set; }
        public DateTime Modified { get; set; }
        public bool Status => false;
        public Guid Guid { get; set; }
        public DateTime LastUpdate { get; set; }
    }
}
