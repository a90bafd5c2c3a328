/*
 * Stores one detail row with a GuidCheck reference and a price, keyed by its own Guid and grouped
 * by the indexed MasterGuid.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities.Details
{
    public class PardakhtCheckM : IPardakhtCheckM, IHasMasterGuid
    {
        #region IParCheckMDet Members
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public String Description { get; set; }
        public Guid GuidCheck { get; set; }
        public Decimal Price { get; set; }
        [Indexed]
        public Guid MasterGuid { get; set; }
        #endregion


        /// <summary>
        /// Status is not a column and starts true on every instance.
        /// </summary>
        [Ignore]
        public bool Status { get; set; } = true;
    }
}
