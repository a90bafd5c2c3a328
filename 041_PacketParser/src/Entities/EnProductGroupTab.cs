/*
 * The product group's tabs: general details at 0 and technical details at 1, each with a Persian
 * caption.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnProductGroupTab : short
    {
        [PersianName("مشخصات عمومی")] PublicInfo = 0,
        [PersianName("مشخصات فنی")] TechnicalInfo = 1,
    }
}
