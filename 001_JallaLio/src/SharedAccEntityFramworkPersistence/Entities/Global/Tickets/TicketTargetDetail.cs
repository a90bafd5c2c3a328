/*
 * Maps one row of table Global_TicketTargetDetail, which ties a ticket target (MasterGuid) to
 * another Guid together with that Guid's TicketTargetEnum kind.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global.Tickets;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Global.Tickets
{
    [Table("Global_TicketTargetDetail")]
    public class TicketTargetDetail :ITicketTargetDetail, IHasMasterGuid
    {
        public Guid MasterGuid { get; set; }
        public Guid TargetGuid { get; set; }
        public PacketParser.Entities.TicketTargetEnum TargetType { get; set; }

        /// <summary>
        /// Navigation back to the owning TicketTarget. It is virtual, so EF Core can replace it
        /// with a lazy-loading proxy when proxies are enabled.
        /// </summary>
        public virtual TicketTarget Master { get; set; }
    }
}
