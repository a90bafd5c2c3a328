using System;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities
{
    /// <summary>
    /// A depot (store room) that stock and documents point at.
    /// </summary>
    public interface IDepot : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        string Description { get; set; }
        bool Manfi { get; set; }
        ServerStatusForClient ServerStatus { get; set; }
    }
}
