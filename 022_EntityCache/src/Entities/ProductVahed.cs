/*
 * Holds one record with a name, a description and a status as a serializable, deliverable SQLite
 * row keyed by Guid.
 */
using PacketParser.Entities;
using SQLite;
using System;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Entities
{
    [Serializable]
    public class ProductVahed : Serializable<IPrdVahed>, IPrdVahed, IDeliverableEntity
    {
        public string Description { get; set; }

        public string Name { get; set; }

        public bool Status { get; set; }

        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }


        /// <summary>
        /// Unlike in Ticket, ServerStatus has no index here, so filtering by it scans the whole
        /// table.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

    }
}
