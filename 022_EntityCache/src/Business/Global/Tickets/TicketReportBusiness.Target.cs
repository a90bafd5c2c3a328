using PacketParser.Entities;
using System;

namespace EntityCache.Business.Global.Tickets;

/// <summary>The target of the ticket and the colour its status is shown with (the status's fore colour).</summary>
public partial class TicketReportBusiness
{
    public EnTargetType TargetType { get; set; }
    public Guid TargetGuid { get; set; }
    public string StatusColor { get; set; }
    /// <summary>The ticket a detail row belongs to (detail reports).</summary>
    public Guid MasterGuid { get; set; }
}
