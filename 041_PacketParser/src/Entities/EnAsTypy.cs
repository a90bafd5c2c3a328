/*
 * Three record kinds stored as short with PersianName labels; Recipt is 0 and so is the default.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnAsTypy : short
    {
        [PersianName("پذیرش")]
        Recipt = 0,
        [PersianName("برگه تعمیرات")]
        RepairSheet = 1,
        [PersianName("رسید")]
        PaperArrived = 2,
    }
}
