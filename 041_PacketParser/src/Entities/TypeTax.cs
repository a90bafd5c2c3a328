/*
 * Short-backed tax setting; None (0) is the default and is distinct from Disable (1).
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
  public enum TypeTax : short
  {
    [PersianName("تعیین نشده")]
    None = 0,

    [PersianName("غیرفعال")]
    Disable = 1,

    [PersianName("فعال")]
    Enable = 2
  }
}
