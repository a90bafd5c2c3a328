using System;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// A city name as the Divar site lists it.
    /// </summary>
    public interface IDivarCities : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string CityName { get; set; }
    }
}
