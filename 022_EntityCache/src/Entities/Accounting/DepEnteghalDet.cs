/*
 * SQLite-net detail row keyed by its own Guid. MasterGuid links it to a parent Guid, and the row
 * carries a source and a destination depot Guid, a product, quantities and prices.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities.Accounting
{
    public class DepEnteghalDet : IDepEnteghalDet, IHasMasterGuid
    {
    
        #region Base Region
    
        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }

        /// <summary>
        /// MasterGuid is the public property through which IHasMasterGuid is met; it is stored like
        /// any other column.
        /// </summary>
        public Guid MasterGuid { get; set; }

        public Guid DptGuidSrc { get; set; }
        public Guid DptGuidDst { get; set; }
        public short Ordinal { get; set; }

        public Guid PrdGuid { get; set; }
        public decimal Quantity { get; set; }

        /// <summary>
        /// VahedGuid is nullable, so a row may have no VahedGuid at all, and the column then holds
        /// NULL.
        /// </summary>
        public Nullable<Guid> VahedGuid { get; set; }
        public string Description { get; set; }
        public string Serial { get; set; }
        public decimal Price { get; set; }
        public decimal V2Qt { get; set; }

        public Guid TypeGuid { get; set; }
        public decimal V2Price { get; set; }
        public bool Status { get; set; } = true;

        #endregion
    }
}
