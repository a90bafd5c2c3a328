/*
 * Periodic (0), permanent (1) or both (2), with Persian captions for the first two and an English
 * caption for Both.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum MaliYearSanadType : short
    {
        [PersianName("ادواری")]Periodic = 0,
        [PersianName("دائمی")]Permanent = 1,
        [PersianName("Both")]Both = 2
    }
}
