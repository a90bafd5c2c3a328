using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Whether a receipt stands alone or was issued for a sale invoice (the TypeBySell column).
    /// </summary>
    public enum DependencyType : short
    {
        [PersianName("مستقل")]
        Independent = 0,

        [PersianName("وابسته به فاکتور فروش")]
        BySell = 1,
    }
}
