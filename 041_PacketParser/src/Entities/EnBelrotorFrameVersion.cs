// ReSharper disable once CheckNamespace

namespace PacketParser.Entities
{
    /// <summary>
    /// Khadamat = 300 stands apart from the 0..2 Belrotor frame versions.
    /// </summary>
    public enum EnBelrotorFrameVersion : int
    {
        Belrotor = 0,
        BelrotorEncryption = 1,
        BelrotorV2 = 2,
        Khadamat = 300,
    }
}
