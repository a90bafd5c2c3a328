/*
 * Same members as IChequeSHBargasht under a separate interface: SanadSt, SanadNo, DateM and
 * UserGuid beside the shared ones.
 */
using System;
using PacketParser.Entities.Interfaces;

namespace Entities.Interfaces.Accounting.Cheque.Pardakhtcheque
{
    public interface IChequeSHPardakht : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        short SanadSt { get; set; }
        int SanadNo { get; set; }
        DateTime DateM { get; set; }
        Guid UserGuid { get; set; }
    }
}
