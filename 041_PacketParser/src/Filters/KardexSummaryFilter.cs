using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// Stock-card summary of one document type (FactorType); a null or empty Guid leaves its criterion unset.
    /// </summary>
    public class KardexSummaryFilter
    {
        public Document FactorType { get; set; }
        public Guid? DepotGuid { get; set; }
        public Guid? MoeinGuid { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid? ProductGuid { get; set; }
    }
}
