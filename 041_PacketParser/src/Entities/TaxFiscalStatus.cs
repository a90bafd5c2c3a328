using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    /// <summary>
    /// Implicit values give ACTIVE = 0, which is therefore the default.
    /// </summary>
    public enum TaxFiscalStatus : int
    {
        ACTIVE,
        INACTIVE
    }
}
