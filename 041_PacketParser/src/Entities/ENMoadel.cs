using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Which daily balance counts when a day has several turnovers in an average-balance
    /// calculation: the largest, the smallest, or their mean.
    /// </summary>
    public enum ENMoadel : short
    {
        [PersianName("سنگین ترین ارزش")]
        SangintarArzesh = 0,

        [PersianName("سبک ترین ارزش")]
        SabokTarArzesh = 1,

        [PersianName("میانگین ارزش")]
        MiangingineArzesh = 2,
    }
}
