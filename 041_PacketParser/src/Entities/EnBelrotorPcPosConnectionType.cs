// ReSharper disable once CheckNamespace

namespace PacketParser.Entities
{
    /// <summary>
    /// Serial = 0 is the default connection.
    /// </summary>
    public enum EnBelrotorPcPosConnectionType : int
    {
        Serial = 0,
        Lan = 1,
    }
}
