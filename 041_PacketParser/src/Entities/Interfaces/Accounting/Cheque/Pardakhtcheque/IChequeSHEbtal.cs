/*
 * Record shape with the shared Guid, modified and status members plus DateM and UserGuid.
 */
using System;
using PacketParser.Entities.Interfaces;

namespace Entities.Interfaces.Accounting.Cheque.Pardakhtcheque
{
    public interface IChequeSHEbtal : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        DateTime DateM { get; set; }
        Guid UserGuid { get; set; }
    }
}
