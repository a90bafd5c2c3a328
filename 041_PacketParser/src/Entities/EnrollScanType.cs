// ReSharper disable once CheckNamespace

namespace PacketParser.Entities
{
    /// <summary>
    /// The order differs from EnrolType, where Face = 3 and Palm = 4. Map between the two by name,
    /// not by number.
    /// </summary>
    public enum EnrollScanType : int
    {
        Face = 0,
        Palm = 1,
        Finger = 2,
    }
}
