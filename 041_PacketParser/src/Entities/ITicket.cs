/*
 * Describes a ticket header with a title, a date and a TicketTargetEnum source type.
 */
namespace PacketParser.Entities
{
    using System;
    using PacketParser.Entities.Interfaces;

    public interface ITicket : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        TicketTargetEnum SourceType { get; set; }
        string Title { get; set; }
        DateTime DateM { get; set; }

    }
}
