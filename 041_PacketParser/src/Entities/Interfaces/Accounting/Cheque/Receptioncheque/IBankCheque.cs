/*
 * Record shape tying a cheque (GuidCheque) to a bank (GuidBank), with DateM and DateSabt, a user,
 * SanadNO, SanadSt and an Avale2re_Transfer flag.
 */
using System;
using PacketParser.Entities.Interfaces;

namespace Entities.Interfaces.Accounting.Cheque.Receptioncheque
{
    public interface IBankCheque : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid GuidBank { get; set; }
        DateTime DateM { get; set; }
        Guid UserGuid { get; set; }
        Int32 SanadNO { get; set; }
        short SanadSt { get; set; }
        DateTime DateSabt { get; set; }
        bool Avale2re_Transfer { get; set; }
        Guid GuidCheque { get; set; }
    }
}
