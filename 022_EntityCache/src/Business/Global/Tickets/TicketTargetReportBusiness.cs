/*
 * Report row with a ticket target's identity, title, modification time and status, without the
 * context or detail list that TicketTargetBusiness carries.
 */
using System;
using EntityCache.Core;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global.Tickets;

namespace EntityCache.Business.Global.Tickets;

public class TicketTargetReportBusiness : ITicketTarget
{
    public Guid Guid { get; set; }
    public string Title { get; set; }
    public DateTime Modified { get; set; }
    public bool Status { get; set; }
}
