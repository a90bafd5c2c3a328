/*
 * Describes a Naghd row of a payment with tafsil, moein and parent MasterGuid links.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;
    using PacketParser.Entities.Interfaces;

    public interface IPardakhtNaghd : IParDarDet
    {
        Guid TafsilGuid { get; set; }
        Guid MoeinGuid { get; set; }
        Guid MasterGuid { get; set; }
    }
}
