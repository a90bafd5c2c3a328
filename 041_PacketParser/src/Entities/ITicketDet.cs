/*
 * Describes a ticket detail linked to its header by MasterGuid, with its own source type and date.
 */
namespace PacketParser.Entities
{
    using System;
    using PacketParser.Entities.Interfaces;

    public interface ITicketDet : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid MasterGuid { get; set; }


        TicketTargetEnum SourceType { get; set; }


        DateTime DateM { get; set; }



    }
}
