using PacketParser.Entities;
using System;

namespace EntityCache.Business.Tickets
{
    /// <summary>Who a ticket is addressed to (the kind of target and its guid), as JallaLio's ticket table keeps it.</summary>
    public partial class TicketBusiness
    {
        public EnTargetType TargetType { get; set; }
        public Guid TargetGuid { get; set; }
    }
}
