/*
 * Holds one detail line of a master document as a SQLite row, keyed by its own Guid and grouped by
 * the indexed MasterGuid.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities.Details
{
    public class PardakhtBank : IPardakhtBank, IHasMasterGuid
    {
        #region IParBankDet Members
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public DateTime DateM { get; set; }
        public String DateSh { get; set; }
        public String Description { get; set; }
        public String Number { get; set; }
        public Decimal Price { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid? DecimalGuid { get; set; }
        [Indexed]
        public Guid MasterGuid { get; set; }
        #endregion


        /// <summary>
        /// ShortDescription and Status are marked [Ignore], so they never reach the table. Status
        /// starts true on each new instance, including rows read back from the table.
        /// </summary>
        [Ignore]
        public string ShortDescription { get; set; }
        [Ignore]
        public bool Status { get; set; } = true;
    }
}
