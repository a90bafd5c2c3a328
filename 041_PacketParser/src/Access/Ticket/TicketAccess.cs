/*
 * Ticket access: a list of per-status entries and a default Start and End pair. Both are created
 * eagerly, so neither is null on a new instance.
 */
using System.Collections.Generic;
using PacketParser.Access.SanadStatusAccess;
using PacketParser.Entities;
using PacketParser.Access.Orders;

namespace PacketParser.Access.Ticket
{
    public class TicketAccess
    {
        public List<TicketSanadStatusAccess> SanadStatusAccess { get; set; } = new List<TicketSanadStatusAccess>();
        public TicketDefaultSanadStatusAccess DefaultSanadStatusAccess { get; set; }=new TicketDefaultSanadStatusAccess();
    }
}
