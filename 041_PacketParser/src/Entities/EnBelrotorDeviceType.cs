// ReSharper disable once CheckNamespace

namespace PacketParser.Entities
{
    /// <summary>
    /// Device kinds stored as int, numbered 0 to 4 with no gaps.
    /// </summary>
    public enum EnBelrotorDeviceType : int
    {
        BlueBird = 0,
        Magic = 1,
        Bitel = 2,
        Pax = 3,
        Castle = 4,
    }
}
