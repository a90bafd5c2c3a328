using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities
{
    /// <summary>
    /// A description of a section, from a source to a destination (each a TicketTargetEnum kind
    /// with its text). ServerStatus is indexed (Global_ModelContext).
    /// </summary>
    [Table("Acc_Desc")]
    public class Desc : IDesc, IDeliverableEntity
    {
        [Key]
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public DescSection Section { get; set; }
        public string Description { get; set; }
        public TicketTargetEnum SourceType { get; set; }
        public string Source { get; set; }
        public TicketTargetEnum DestinationType { get; set; }
        public string Destination { get; set; }

        #region Delivery Properties
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion
    }
}
