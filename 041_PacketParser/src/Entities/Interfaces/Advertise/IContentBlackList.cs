using System;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// Words an ad text must not hold.
    /// </summary>
    public interface IContentBlackList : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Words { get; set; }
    }
}
