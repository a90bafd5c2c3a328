/*
 * Record shape tying a cheque (GuidCheque) to GuidSandogh, with an int Id2, DateM and DateSabt, a
 * user, SanadNO and SanadSt.
 */
using System;
using PacketParser.Entities.Interfaces;

namespace Entities.Interfaces.Accounting.Cheque.Receptioncheque
{
    public interface ISandoghCheque : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid GuidCheque { get; set; }
        Int32 Id2 { get; set; }
        Guid GuidSandogh { get; set; }
        DateTime DateM { get; set; }
        Guid UserGuid { get; set; }
        Int32 SanadNO { get; set; }
        short SanadSt { get; set; }
        DateTime DateSabt { get; set; }
    }
}
