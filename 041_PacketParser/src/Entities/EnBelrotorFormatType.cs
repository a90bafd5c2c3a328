// ReSharper disable once CheckNamespace

namespace PacketParser.Entities
{
    /// <summary>
    /// Explicit codes 31 and 32. Zero matches no format.
    /// </summary>
    public enum EnBelrotorFormatType : int
    {
        Bcd = 31,
        Ascii = 32,
    }
}
