using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Legal kind of a customer: a natural person, a non-governmental legal entity or a
    /// governmental one.
    /// </summary>
    public enum CustomerType : short
    {
        [PersianName("حقیقی")]
        Haghighi = 0,

        [PersianName("حقوقی غیر دولتی")]
        HoghoghiNodolati = 1,

        [PersianName("حقوقی دولتی")]
        HoghoghiDolati = 2,
    }
}
