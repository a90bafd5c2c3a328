/*
 * Record shape for a cheque (GuidCheque) with DateM and DateSabt, a user, SanadNO, and a BeforeSt
 * short beside SanadSt.
 */
using System;
using PacketParser.Entities.Interfaces;

namespace Entities.Interfaces.Accounting.Cheque.Receptioncheque
{
    public interface IChequeMBargasht : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        DateTime DateM { get; set; }
        Guid UserGuid { get; set; }
        Int32 SanadNO { get; set; }
        short BeforeSt { get; set; }
        short SanadSt { get; set; }
        DateTime DateSabt { get; set; }
        Guid GuidCheque { get; set; }
    }
}
