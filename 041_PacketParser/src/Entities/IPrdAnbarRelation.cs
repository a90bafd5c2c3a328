/*
 * Links a PrdGuid to an AnbarGuid with an Amount and a Min, and inherits only IHasModified.
 */
namespace PacketParser.Entities
{
    using System;
    using PacketParser.Entities.Interfaces;

    public interface IPrdAnbarRelation : IHasModified
    {
        decimal Amount { get; set; }
        Guid AnbarGuid { get; set; }
        Guid PrdGuid { get; set; }
        decimal Min { get; set; }
    }
}
