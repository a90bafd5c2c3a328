using System;
using PacketParser.Entities;

namespace PacketParser.Entities.Interfaces
{
    /// <summary>
    /// A customer group with its default moein and the tafsil group of its customers.
    /// </summary>
    public interface ICusGroup : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        string Description { get; set; }
        Guid MoeinDefaultGuid { get; set; }
        Guid TafsilGroupGuid { get; set; }
        bool Special { get; set; }
        ServerStatusForClient ServerStatus { get; set; }
    }
}
