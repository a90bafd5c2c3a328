/*
 * Tafsil levels whose values 1, 2, 4 and 8 are separate bits, so levels can be ORed together
 * without clashing: Level1 | Level3 gives 5.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnTafsilLevel : short
    {
        [PersianName("None")] None = 0,
        [PersianName("Level1")] Level1 = 1,
        [PersianName("Level2")] Level2 = 2,
        [PersianName("Level3")] Level3 = 4,
        [PersianName("Level4")] Level4 = 8,
    }
}
