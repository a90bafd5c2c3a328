using System;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities
{
    /// <summary>
    /// A title (honorific) that customers carry.
    /// </summary>
    public interface ICusTitle : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        ServerStatusForClient ServerStatus { get; set; }
    }
}
