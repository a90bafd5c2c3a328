/*
 * Describes a CheckM row of a payment with a check guid, a price, a description and the parent
 * MasterGuid.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;
    using PacketParser.Entities.Interfaces;

    public interface IPardakhtCheckM : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Description { get; set; }
        Guid GuidCheck { get; set; }
        decimal Price { get; set; }
        Guid MasterGuid { get; set; }
    }
}
