/*
 * Record shape linking TafsilGuid and MoeinGuid to a user, with a ReceptionDate and an
 * Is_Enteghali flag, over the shared members.
 */
using System;
using PacketParser.Entities.Interfaces;

namespace Entities.Interfaces.Accounting.Cheque.Receptioncheque
{
    public interface IReceptionChequeMA2re : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid TafsilGuid { get; set; }
        Guid MoeinGuid { get; set; }
        Guid UserGuid { get; set; }
        DateTime ReceptionDate { get; set; }
        bool Is_Enteghali { get; set; }
    }
}
