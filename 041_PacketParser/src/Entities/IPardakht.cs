/*
 * Describes a payment document with its date, user, moein account, device identifiers and sanad
 * state, plus the shared contracts. Its totals split by kind (Naghd, Bank, CheckM, CheckSh,
 * Enteghal) and its overall Sum are all get-only.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;
    using PacketParser.Entities.Interfaces;

    public interface IPardakht : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        bool IsTemp { get; set; }
        ENSource Source { get; set; }
        string AndroidIme { get; set; }
        string CpuSerial { get; set; }
        DateTime Date { get; set; }
        DateTime DateSabt { get; }
        string Description { get; set; }
        string HddSerial { get; set; }
        Guid MoeinGuid { get; set; }
        /// <summary>
        /// TafsilGuid is get-only here, while MoeinGuid can be set.
        /// </summary>
        Guid TafsilGuid { get; }
        Guid UserGuid { get; set; }
        string Ip { get; set; }

        bool IsRead { get; set; } 

        string LkSerial { get; set; }
        /// <summary>
        /// SanadNo is a settable int that sits beside the SanadSt state.
        /// </summary>
        int SanadNo { get; set; }
        SanadSt SanadSt { get; set; }


        decimal Sum { get; }

        decimal SumCheckM { get; }
        decimal SumCheckSh { get; }
        decimal SumEnteghal { get; }
        decimal SumBank { get; }
        decimal SumNaghd { get; }
    }
}
