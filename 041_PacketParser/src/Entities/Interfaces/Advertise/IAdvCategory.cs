using System;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// An ad category of a site (Type) in a tree (ParentGuid).
    /// </summary>
    public interface IAdvCategory : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        Guid ParentGuid { get; set; }
        AdvertiseType Type { get; set; }
    }
}
