/*
 * SQLite-net row keyed by Guid. It pairs a TafsilGuid with a MoeinGuid and keeps copies of their
 * names and code, a ViewOrder and Status, which starts false.
 */
using System;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Accounting;

namespace EntityCache.Entities.Accounting
{
    /// <summary>
    /// The class for Fare Credit entity
    /// </summary>
    public class FareOrderCredit : IFareOrderCredit
    {
        #region BaseClass
        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }

        public Guid TafsilGuid { get; set; }

        public Guid MoeinGuid { get; set; }

        public bool Status { get; set; }
        public int ViewOrder { get; set; }
        /// <summary>
        /// TafsilName, TafsilCode and MoeinName are plain columns; nothing in this class keeps them
        /// in step with TafsilGuid and MoeinGuid.
        /// </summary>
        public string TafsilName { get; set; }
        public long TafsilCode { get; set; }
        public string MoeinName { get; set; }
        public DateTime Modified { get; set; }
        #endregion
    }
}
