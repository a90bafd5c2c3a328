/*
 * Stores one Guid-keyed record carrying LastPrice, LastUpdate and display fields such as
 * IconIndex. Status has no initializer, so a new instance starts with false, unlike
 * DecimalUpdates.
 */
using PacketParser.Entities.Interfaces.Accounting;
using SQLite;
using System;

namespace EntityCache.Entities.Accounting
{
    public class DecimalEntity : IDecimal
    {
        [PrimaryKey]
        public Guid Guid { get; set; }

        public string Name { get; set; }
        public string Country { get; set; }
        public string Description { get; set; }
        public string Abstract { get; set; }
        public DateTime LastUpdate { get; set; }

        public decimal LastPrice { get; set; }

        public short IconIndex { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
    }
}
