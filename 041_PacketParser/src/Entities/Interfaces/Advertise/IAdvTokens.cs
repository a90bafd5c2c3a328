using System;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// A sign-in token of a sim card number on an ad site (Type).
    /// </summary>
    public interface IAdvTokens : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        long Number { get; set; }
        AdvertiseType Type { get; set; }
        string Token { get; set; }
    }
}
