/*
 * Short-backed level choice: None is 0 and labelled with a dash, followed by Level1 as 1 and
 * Level2 as 2.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnCloudeAccountingType : short
    {
        [PersianName("-")]
        None = 0,
        [PersianName("سطح1")]
        Level1,
        [PersianName("سطح2")]
        Level2,
    }

}
