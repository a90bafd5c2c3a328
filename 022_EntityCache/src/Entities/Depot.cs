/*
 * Stores one depot as a SQLite-net row keyed by Guid, with the delivery fields that the
 * deliverable-entity interface requires.
 */
namespace EntityCache.Entities
{
    using System;
    using PacketParser.Entities;
    using SQLite;

    public class Depot : Serializable<IDepot>, IDepot, PacketParser.Entities.Interfaces.IDeliverableEntity, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        public string Description { get; set; }
        public bool Manfi { get; set; }
        public string Name { get; set; }
        public bool Status { get; set; }
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// The new modifier hides the ServerStatus inherited from Serializable&lt;IDepot&gt;. Code
        /// that holds a Depot through that base type reads the base member, not this property.
        /// </summary>
        public new ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
    }
}
