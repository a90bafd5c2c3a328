using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    /// <summary>
    /// Implicit values are Daryaft = 0, Pardakht = 1 and Factor = 2.
    /// </summary>
    public enum TypeForm : int
    {
        Daryaft,Pardakht,Factor
    }
}
