/*
 * SQLite row keyed by Guid and exposed as both IAghsatShakhsi and IDeliverableEntity, so code
 * written against either interface reads and updates the same record. Besides the amount and
 * dates, it tracks three separate enums (St, ChangeStatus and Source) and the ServerStatus and
 * Delivery fields.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using SQLite;
using System;

namespace EntityCache.Entities.Accounting.Aghsat
{
    public class AghsatSh : IAghsatShakhsi, IDeliverableEntity
    {
        [PrimaryKey]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public int ID2 { get; set; }
        public Guid TafsilGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public string Description { get; set; }
        public DateTime DateSarResid { get; set; }
        public DateTime DateM { get; set; }
        public Guid UserGuid { get; set; }
        /// <summary>
        /// PardakhtGuid is nullable, so a row may exist with no linked PardakhtGuid.
        /// </summary>
        public Guid? PardakhtGuid { get; set; }
        public decimal Price { get; set; }
        public EnAghsatShStatus St { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        public EntityChangeSt ChangeStatus { get; set; }
        public ENSource Source { get; set; }
        /// <summary>
        /// Status defaults to true, and St is a separate enum that is not derived from it.
        /// </summary>
        public bool Status { get; set; } = true;
    }

}
