using System;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// A group of ads in a tree (ParentGuid).
    /// </summary>
    public interface IAdvGroup : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string GroupName { get; set; }
        Guid ParentGuid { get; set; }
    }
}
