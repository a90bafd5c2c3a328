/*
 * Declares a ticket target with a title, plus a detail type that names each target by kind and
 * Guid.
 */
using System;

namespace PacketParser.Entities.Interfaces.Global.Tickets
{
    public interface ITicketTarget:IHasGuid,IHasModified,IHasStatus,IHasJustGuid
    {
        string Title { get; set; }
    }

    public interface ITicketTargetDetail : IHasMasterGuid
    {
        TicketTargetEnum TargetType { get; set; }
        Guid TargetGuid { get; set; }
    }
}
