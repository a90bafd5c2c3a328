using System;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// Words an ad title must not hold.
    /// </summary>
    public interface ITitleBlackList : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Words { get; set; }
    }
}
