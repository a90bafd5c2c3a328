/*
 * Byte-backed status of one detail line, running from None (0) to Kosorat (3), each member with a
 * PersianName label.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
  public enum PrdAnarGardaniDetStatus : byte
  {
    [PersianName("تعیین نشده")]
    None = 0,
    [PersianName("مطابقت موجودی")]
    Motabeghat = 1,
    [PersianName("اضافات")]
    Ezafat = 2,
    [PersianName("کسورات")]
    Kosorat = 3

  }
}
