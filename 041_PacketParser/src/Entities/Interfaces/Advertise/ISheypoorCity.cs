using System;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// A city name as the Sheypoor site lists it.
    /// </summary>
    public interface ISheypoorCity : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string CityName { get; set; }
    }
}
