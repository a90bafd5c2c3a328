/*
 * An item's role in a production formula: consumed material (Mavad, 0) or product (Export, 1).
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnProductTolidType : short
    {
        [PersianName("مواد مصرفی")] Mavad = 0,
        [PersianName("محصول")] Export = 1,
    }
}
