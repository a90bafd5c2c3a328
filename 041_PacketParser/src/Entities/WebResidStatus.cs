/*
 * Holds one named repair state with a description, keyed by Guid.
 */
using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// A named state of a repair receipt.
    /// </summary>
    public class WebResidStatus : Serializable<WebResidStatus>, IResidStatus
    {
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Guid has no default, so it is Guid.Empty until it is set.
        /// </summary>
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
    }
}
