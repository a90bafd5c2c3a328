/*
 * Record shape for a cheque (GuidCheque) with DateM and DateSabt, a UserGuid, SanadNO and SanadSt,
 * over the shared members.
 */
using System;
using PacketParser.Entities.Interfaces;

namespace Entities.Interfaces.Accounting.Cheque.Receptioncheque
{
    public interface IChequeVosol : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        DateTime DateM { get; set; }
        Guid UserGuid { get; set; }
        Int32 SanadNO { get; set; }
        short SanadSt { get; set; }
        DateTime DateSabt { get; set; }
        Guid GuidCheque { get; set; }
    }
}
