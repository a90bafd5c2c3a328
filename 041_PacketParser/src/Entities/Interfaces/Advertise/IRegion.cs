using System;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// A region of a city as one ad site (Type) names it.
    /// </summary>
    public interface IRegion : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid CityGuid { get; set; }
        string Name { get; set; }
        AdvertiseType Type { get; set; }
    }
}
