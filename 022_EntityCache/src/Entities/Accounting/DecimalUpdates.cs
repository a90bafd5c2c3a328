/*
 * Records one dated Price for the entry in DecimalGuid, keyed by its own Guid. Status starts true
 * on every new instance.
 */
using PacketParser.Entities.Interfaces.Accounting;
using SQLite;
using System;

namespace EntityCache.Entities.Accounting
{
    public class DecimalUpdates : IDecimalUpdates
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public Guid DecimalGuid { get; set; }
        public DateTime DateM { get; set; }
        public decimal Price { get; set; }

        public bool Status { get; set; } = true;
    }
}
