/*
 * Describes a Naghd row of a reception with tafsil and moein guids, an optional DecimalGuid, a
 * date and the parent MasterGuid.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;
    using PacketParser.Entities.Interfaces;

    public interface IReceptionNaghd : IParDarDet
    {
        Guid TafsilGuid { get; set; }
        Guid MoeinGuid { get; set; }
        Guid? DecimalGuid { get; set; }
        DateTime DateM { get; set; }
        Guid MasterGuid { get; set; }
    }
}
