/*
 * Short levels from None at 0 to Level3 at 3, each with a PersianName label; the number equals the
 * level.
 */
namespace PacketParser.Entities
{
    public enum BajeLevel : short
    {
        [PersianNameAttribute.PersianName("هیچ")]
        None = 0,

        [PersianNameAttribute.PersianName("سطح یک")]
        Level1 = 1,

        [PersianNameAttribute.PersianName("سطح دو")]
        Level2 = 2,

        [PersianNameAttribute.PersianName("سطح سه")]
        Level3 = 3
    }
}
