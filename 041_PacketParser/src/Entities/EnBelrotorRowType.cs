// ReSharper disable once CheckNamespace

namespace PacketParser.Entities
{
    /// <summary>
    /// Starts at 1, so zero matches no row type.
    /// </summary>
    public enum EnBelrotorRowType : short
    {
        Private = 1,
        Public = 2,
        PlainIban = 3,
    }
}
