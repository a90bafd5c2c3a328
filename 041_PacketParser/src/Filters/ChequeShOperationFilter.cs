using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// Operations of one issued cheque; a null or empty member leaves its criterion unset.
    /// </summary>
    public class ChequeShOperationFilter
    {
        public Guid? ChequeGuid { get; set; }
        public ENCheckSHStatus? LastStatus { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public short? StatusId { get; set; }
    }
}
