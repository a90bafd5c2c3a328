using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Kind of a department's web shop. Auto is the zero value and the fallback when the
    /// department has none set.
    /// </summary>
    public enum SiteType : short
    {
        [PersianName("خودکار")]
        Auto = 0,

        [PersianName("وردپرس")]
        WordPress = 1,
    }
}
