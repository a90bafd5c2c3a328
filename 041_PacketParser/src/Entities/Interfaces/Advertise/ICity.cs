using System;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// A city of a state, with its weight and the ad sites that know it.
    /// </summary>
    public interface ICity : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string CityName { get; set; }
        Guid StateGuid { get; set; }
        int Weight { get; set; }
        bool isDivarCity { get; set; }
        bool isSheypoorCity { get; set; }
        bool isNiazKadeCity { get; set; }
        bool isNiazmandyHaCity { get; set; }
    }
}
