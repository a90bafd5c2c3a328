/*
 * Record shape linking TafsilGuid and MoeinGuid to a user, with a PardakhtDate and an Is_Enteghali
 * flag, over the shared Guid, modified and status members.
 */
using System;
using PacketParser.Entities.Interfaces;

namespace Entities.Interfaces.Accounting.Cheque.Pardakhtcheque
{
    public interface IPardakhtChequeSHA2re : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid TafsilGuid { get; set; }
        Guid MoeinGuid { get; set; }
        Guid UserGuid { get; set; }
        DateTime PardakhtDate { get; set; }
        bool Is_Enteghali { get; set; }
    }
}
