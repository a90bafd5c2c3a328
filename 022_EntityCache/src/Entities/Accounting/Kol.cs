/*
 * SQLite-net row keyed by Guid that carries a name, a GroupGuid, an ENMahiat value, an int code,
 * flags, an Account amount and a raw GardeshHesab byte array. It also stores ServerStatus and
 * delivery fields as ordinary columns.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities.Accounting
{
    public class Kol : IKol, IDeliverableEntity
    {
        #region Base Region

        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public string Name { get; set; }
        public Guid GroupGuid { get; set; }
        public ENMahiat Mahiat { get; set; }
        public int Code { get; set; }
        public bool Status { get; set; }
        public string Description { get; set; }
        public bool System { get; set; }
        public decimal Account { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// The byte array is stored as a blob column as it stands; null stays null.
        /// </summary>
        public byte[] GardeshHesab { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// ServerStatus is an enum and is stored as its integer value.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        /// <summary>
        /// DeliveryDate is nullable, so a row with no date keeps NULL rather than
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion
    }
}
