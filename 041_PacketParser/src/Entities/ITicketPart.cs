/*
 * Describes a named ticket part whose nullable ParentGuid lets it have no parent.
 */
namespace PacketParser.Entities
{
    using System;
    using PacketParser.Entities.Interfaces;

    public interface ITicketPart : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        Guid? ParentGuid { get; set; }
    }
}
