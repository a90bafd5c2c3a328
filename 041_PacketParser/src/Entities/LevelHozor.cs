using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    /// <summary>
    /// None = 0 is the default. The levels run 1 to 5 in ascending order.
    /// </summary>
    public enum LevelHozor : short
    {
        [PersianName("-")] None = 0,
        [PersianName("سطح یک")] Level1 = 1,
        [PersianName("سطح دو")] Level2 = 2,
        [PersianName("سطح سه")] Level3 = 3,
        [PersianName("سطح چهار")] Level4 = 4,
        [PersianName("سطح پنج")] Level5 = 5,
        // The licence is in its demo period (EntityCache AttendanceLkActivatorBusiness).
        [PersianName("آزمایشی")] Demo = 6,
    }
}
