/*
 * Record shape with the shared Guid, modified and status members plus SanadSt, SanadNo, DateM and
 * UserGuid.
 */
using System;
using PacketParser.Entities.Interfaces;

namespace Entities.Interfaces.Accounting.Cheque.Pardakhtcheque
{
    public interface IChequeSHBargasht : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        short SanadSt { get; set; }
        int SanadNo { get; set; }
        DateTime DateM { get; set; }
        Guid UserGuid { get; set; }
    }
}
