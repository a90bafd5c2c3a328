/*
 * Declares a header with DateM and DateSabt times and a SanadSt state. For each of the Kasr and
 * Ezafe sides it holds debit and credit Moein Guids, each with an optional Tafsil Guid.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface IPrdAnbarGardani : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        DateTime DateM { get; set; }
        DateTime DateSabt { get; set; }
        SanadSt SanadSt { get; set; }
        Guid? KasrDebitTafsilGuid { get; set; }
        Guid KasrDebitMoeinGuid { get; set; }
        Guid? KasrCreditTafsilGuid { get; set; }
        Guid KasrCreditMoeinGuid { get; set; }
        Guid? EzafeDebitTafsilGuid { get; set; }
        Guid? EzafeCreditTafsilGuid { get; set; }
        Guid EzafeDebitMoeinGuid { get; set; }
        Guid EzafeCreditMoeinGuid { get; set; }
        /// <summary>
        /// KasrSum and EzafeSum are read-only, so code that holds only the interface can read them
        /// but never assign them.
        /// </summary>
        decimal KasrSum { get; }
        decimal EzafeSum { get; }
        Guid UserGuid { get; set; }
        string Description { get; set; }
    }


}
