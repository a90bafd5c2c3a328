/*
 * Plain data for one product line of a production summary, with no logic of its own; any
 * serializing or copying comes from its Serializable base.
 */
using PacketParser.Entities.Interfaces.Accounting.Tolid.Summary;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// One product of a production summary: the amounts produced, available and real.
    /// </summary>
    public class WebTolidSummaryDetail : Serializable<WebTolidSummaryDetail>, ITolidSummaryDetail
    {
        public Guid ProductGuid { get; set; }
        public Guid DepotGuid { get; set; }
        /// <summary>
        /// Nullable, so a line may carry no Tolid key at all.
        /// </summary>
        public Guid? TolidGuid { get; set; }
        public decimal RealAmount { get; set; }
        public decimal AvailableAmount { get; set; }
        public decimal ProducedAmount { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Starts true for every new object.
        /// </summary>
        public bool Status { get; set; } = true;
        public Guid MasterGuid { get; set; }
    }
}
