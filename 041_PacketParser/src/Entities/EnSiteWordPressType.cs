/*
 * Levels of the WordPress site option: None at 0, then Level1 to Level5, each equal to its level
 * number.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnSiteWordPressType : short
    {
        [PersianName("-")] None = 0,
        [PersianName("سطح1")] Level1 = 1,
        [PersianName("سطح2")] Level2 = 2,
        [PersianName("سطح3")] Level3 = 3,
        [PersianName("سطح4")] Level4 = 4,
        [PersianName("سطح5")] Level5 = 5,
    }
}
