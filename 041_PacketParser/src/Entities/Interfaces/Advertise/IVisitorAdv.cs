using System;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// Link of a visitor to an ad it sends.
    /// </summary>
    public interface IVisitorAdv : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid VisitorGuid { get; set; }
        Guid AdvGuid { get; set; }
    }
}
