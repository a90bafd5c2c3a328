/*
 * Describes a sanad header with an int Id alongside the shared guid, plus a date, a state, a user,
 * a source and a temp flag.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;
    using PacketParser.Entities.Interfaces;

    public interface ISanad : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        int Id { get; set; }

        DateTime DateM { get; set; }

        string Description { get; set; }

        SanadSt SanadSt { get; set; }
        Guid UserGuid { get; set; }
        bool IsTemp { get; set; }
        /// <summary>
        /// Debit and Credit are get-only here, while ISanad_Det lets each row set its own values.
        /// </summary>
        decimal Debit { get; }
        decimal Credit { get; }
        ENSource Source { get; set; }
    }
}
