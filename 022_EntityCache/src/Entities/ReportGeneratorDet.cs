/*
 * Holds one parameter row under a master, with no SQLite attributes at all, so no key or index is
 * declared.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities
{
    public class ReportGeneratorDet : IReportGeneratorDet, IHasMasterGuid
    {
        public Guid MasterGuid { get; set; }
        public string ParameterName { get; set; }
        public EnReportGeneratorFilterType ParameterType { get; set; }

        public short OrderIndex { get; set; }
        public bool Status { get; set; }
        public DateTime Modified { get; set; }
        public Guid Guid { get; set; }
        /// <summary>
        /// The explicit IHasStatus.Status simply returns the public Status.
        /// </summary>
        bool IHasStatus.Status => Status;
    }
}
