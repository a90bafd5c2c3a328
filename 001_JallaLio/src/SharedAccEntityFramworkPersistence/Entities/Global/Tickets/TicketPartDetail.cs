using System;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Tickets;
using PacketParser.Entities;

namespace SharedAccEntityFramworkPersistence.Entities.Global.Tickets
{
    /// <summary>
    /// A target (TargetGuid of the type TargetType) of a TicketPart (MasterGuid); the key is
    /// (MasterGuid, TargetGuid, TargetType) (Global_ModelContext).
    /// </summary>
    [Table("Global_TicketPartDetail")]
    public class TicketPartDetail : PacketParser.Entities.Interfaces.IHasMasterGuid
    {
        public Guid MasterGuid { get; set; }
        public Guid TargetGuid { get; set; }
        public EnTargetType TargetType { get; set; }

        public TicketPart TicketPart { get; set; }
    }
}
