/*
 * Describes a bank row of a payment with a date, a number, tafsil and moein guids, an optional
 * DecimalGuid and the MasterGuid of its parent.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;
    using PacketParser.Entities.Interfaces;

    public interface IPardakhtBank : IParDarDet
    {
        DateTime DateM { get; set; }
        string Number { get; set; }
        Guid TafsilGuid { get; set; }
        Guid MoeinGuid { get; set; }
        Guid? DecimalGuid { get; set; }
        Guid MasterGuid { get; set; }
    }
}
