/*
 * Persists a ticket target as one Global_TicketTarget row exposed through ITicketTarget, carrying
 * its title, status, delivery outcome and related ticket collections.
 */
using JallaLio.Entities.Tickets;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global.Tickets;
using System;
using System.Collections.Generic;

namespace SharedAccEntityFramworkPersistence.Entities.Global.Tickets
{
    [System.ComponentModel.DataAnnotations.Schema.Table("Global_TicketTarget")]
    public class TicketTarget : ITicketTarget
    {
        [System.ComponentModel.DataAnnotations.Key]
        public Guid Guid { get; set; }

        /// <summary>
        /// Title cannot be null and is capped at 500 characters, which also sets the column size.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.MaxLength(500)]
        public string Title { get; set; }

        public DateTime Modified { get; set; }
        
        public bool Status { get; set; }

        public ServerStatusForClient ServerStatus { get; set; }
        
        /// <summary>
        /// Nullable, unlike Modified, so this date may be absent.
        /// </summary>
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        /// <summary>
        /// These navigation collections have no initializer, so they stay null until assigned or
        /// loaded.
        /// </summary>
        public ICollection<TicketDet> TicketDetail { get; set; }
        public ICollection<TicketTargetDetail> TargetDetail { get; set; }
        public ICollection<TicketPart> TicketPart { get; set; }
    }
}
