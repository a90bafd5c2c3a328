/*
 * SQLite-net row keyed by Guid that holds a name, Tbl, a CodeMin to CodeMax range, a short Id and
 * nine Moein Guids for different roles. A default visitor setting is stored only as text, and
 * ServerStatus and delivery fields are kept as columns.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities.Accounting
{
    /// <summary>
    /// Without an access modifier the class is internal, so only its own assembly can use it by
    /// this type.
    /// </summary>
    class TafsilGroup : ITafsilGroup, IDeliverableEntity
    {
        #region Base

        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }

        public DateTime Modified { get; set; }
        public string Name { get; set; }
        public string Tbl { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// CodeMin and CodeMax are stored as given; this class never checks that CodeMin is not
        /// above CodeMax.
        /// </summary>
        public long CodeMin { get; set; }
        public long CodeMax { get; set; }
        public bool Checked { get; set; }
        public bool Status { get; set; }

        public Guid MoeinGuid { get; set; }

        public Guid MoeinSellGuid { get; set; }

        public Guid MoeinBuyGuid { get; set; }

        public Guid MoeinBackSellGuid { get; set; }

        public Guid MoeinBackBuyGuid { get; set; }

        public Guid MoeinReceptionGuid { get; set; }

        public Guid MoeinPardakhtGuid { get; set; }

        public Guid MoeinAmaniMaNazdDigaranGuid { get; set; }

        public Guid MoeinAmaniDigaranNazdMaGuid { get; set; }
        public short Id { get; set; }

        /// <summary>
        /// BazaryabDefaultGuid has no column and no initializer, so a row loaded from the table has
        /// it null.
        /// </summary>
        [SQLite.Ignore]
        public PacketParser.Entities.SerializeData.DefualtBazaryabGuidInTafsilGroup BazaryabDefaultGuid { get; set; }

        /// <summary>
        /// BazaryabDefaultGuidData is the persisted text column for the default visitor setting.
        /// </summary>
        public string BazaryabDefaultGuidData { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        #endregion
    }
}
