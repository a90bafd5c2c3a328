/*
 * SQLite-net row keyed by Guid that links to a Kol through KolGuid. It carries an ENMahiat value,
 * Peygiri and Tedadi flags, an Account amount, GardeshHesab bytes, and ServerStatus and delivery
 * columns like Kol.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using System;

namespace EntityCache.Entities.Accounting
{
    public class Moein : IMoein, IDeliverableEntity
    {
        [SQLite.PrimaryKey]
        public Guid Guid { get; set; }
        public string Name { get;set; }
        public Guid KolGuid { get; set; }
        /// <summary>
        /// Code is a long here, while Kol uses an int, so Moein codes can go past int.MaxValue
        /// (2,147,483,647).
        /// </summary>
        public long Code { get; set; }
        public bool Status { get; set; }
        public string Description { get; set; }
        public ENMahiat Mahiat { get; set; }
        public bool System { get; set; }
        public bool Peygiri { get; set; }
        public bool Tedadi { get; set; }
        public decimal Account { get; set; }
        public DateTime DateM { get; set; }
        /// <summary>
        /// GardeshHesab is kept as a raw blob; no decoding happens in this class.
        /// </summary>
        public byte[] GardeshHesab { get; set; }
        public DateTime Modified { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
    }
}
