/*
 * Carries the delivery-tracking fields of IDeliverableEntity for one entity Guid; none of its
 * properties is marked as a primary key.
 */
namespace EntityCache.Entities
{
    using System;
    using System.CodeDom.Compiler;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces;
    using SQLite;
    public class SyncFromClient2ServerBusiness : IDeliverableEntity
    {
        public System.Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        /// <summary>
        /// Not stored; starts true on every instance, including ones filled from the table.
        /// </summary>
        [Ignore]
        public bool Status { get; set; } = true;
    }
}
