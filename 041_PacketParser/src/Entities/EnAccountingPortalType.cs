/*
 * Short-backed level choice: None is 0 and shown as a dash, then Level1 1, Level2 2.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnAccountingPortalType : short
    {
        [PersianName("-")]
        None = 0,
        [PersianName("سطح1")]
        Level1,
        [PersianName("سطح2")]
        Level2,
    }
}
