using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Paper a print template is laid out for: a sheet size or a receipt roll width.
    /// </summary>
    public enum PrintFormat : short
    {
        [PersianName("A4")]
        A4 = 0,

        [PersianName("A5")]
        A5 = 1,

        [PersianName("رول 80 میلیمتری")]
        Roll80mm = 2,

        [PersianName("رول 58 میلیمتری")]
        Roll58mm = 3,
    }
}
