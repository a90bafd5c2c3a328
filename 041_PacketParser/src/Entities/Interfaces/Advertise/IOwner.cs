using System;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// An owner of sim cards, a person (Name, Family) under one visitor.
    /// </summary>
    public interface IOwner : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        string Family { get; set; }
        Guid VisitorGuid { get; set; }
    }
}
