/*
 * Short-backed stock-balance filter: all products (0), non-negative balance (1) or negative
 * balance (2).
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnKardexSearchType : short
    {
        [PersianName("کلیه کالاها")]
        None = 0,
        [PersianName("مانده غیر منفی")]
        PositiveAmount = 1,
        [PersianName("مانده منفی")]
        NegativeAmount = 2
    }
}
