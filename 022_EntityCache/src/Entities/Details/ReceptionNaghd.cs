/*
 * Stores one detail row with dates, a price and Moein/Tafsil Guids, keyed by its own Guid and
 * grouped by the indexed MasterGuid.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities.Details
{
    public class ReceptionNaghd : IReceptionNaghd, IHasMasterGuid
    {
        #region IParNaghdDet Members
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public DateTime DateM { get; set; }
        public String DateSh { get; set; }
        public String Description { get; set; }
        public Decimal Price { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid? DecimalGuid { get; set; }
        [Indexed]
        public Guid MasterGuid { get; set; }
        #endregion
        /// <summary>
        /// Both members are kept out of the table. ShortDescription is settable here, and Status
        /// starts false.
        /// </summary>
        [Ignore]
        public string ShortDescription { get; set; }

        [Ignore]
        public bool Status { get; set; }
    }
}
