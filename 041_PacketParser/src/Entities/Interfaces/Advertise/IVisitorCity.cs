using System;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// Link of a visitor to a city it sends ads for.
    /// </summary>
    public interface IVisitorCity : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        Guid VisitorGuid { get; set; }
        Guid CityGuid { get; set; }
    }
}
