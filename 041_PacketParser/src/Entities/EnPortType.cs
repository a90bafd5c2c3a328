/*
 * Kinds of port: service, card reader, scale and hub, numbered 1 to 4, each with a Persian display
 * name.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnPortType : short
    {
        [PersianName("سرویس")] Service = 1,
        [PersianName("کارتخوان")] PcPoss = 2,
        [PersianName("ترازو")] Scale = 3,
        [PersianName("هاب")] HUB = 4,
    }
}
