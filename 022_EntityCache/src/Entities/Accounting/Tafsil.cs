/*
 * SQLite-net row keyed by Guid that belongs to a TafsilGroupGuid. It carries a long code, an
 * HesabType, Account and SumAghsat amounts, SerializedData text, GardeshHesab bytes, and
 * ServerStatus and delivery columns. Status starts false.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities.Accounting
{
    public class Tafsil : ITafsil, IDeliverableEntity
    {
        #region Base Region

        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public long Code { get; set; }
        public bool Status { get; set; }
        public string Description { get; set; }
        public bool System { get; set; }
        public Guid TafsilGroupGuid { get; set; }
        /// <summary>
        /// HType is an enum and is persisted as an integer.
        /// </summary>
        public HesabType HType { get; set; }
        public decimal Account { get; set; }
        public decimal SumAghsat { get; set; }
        public DateTime DateM { get; set; }
        public string SerializedData { get; set; }
        /// <summary>
        /// GardeshHesab is stored as a blob with no conversion.
        /// </summary>
        public byte[] GardeshHesab { get; set; }
        public DateTime Modified { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }


        #endregion
    }
}
