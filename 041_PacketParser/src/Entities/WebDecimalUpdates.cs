/*
 * Carries one price record through the Serializable base as plain properties with no logic of its
 * own; only Status has a starting value, so a new record begins with it true.
 */
using PacketParser.Entities.Interfaces.Accounting;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities
{
    /// <summary>
    /// One dated price of a currency (decimal unit).
    /// </summary>
    public class WebDecimalUpdates : Serializable<WebDecimalUpdates>, IDecimalUpdates
    {
        public Guid DecimalGuid { get; set; }
        public DateTime DateM { get; set; }
        public decimal Price { get; set; }
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; } = true;
    }
}
