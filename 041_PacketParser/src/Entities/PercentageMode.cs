/*
 * Short-backed mode whose zero default is None; Automatic, at 3, has no PersianName, unlike the
 * other three.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
  public enum PercentageMode : short
  {
    [PersianName("نامشخص")]
    None = 0,

    [PersianName("درصد")]
    Percent = 1,
    [PersianName("مبلغ")]
    Price = 2,
    // Members EntityCache callers name.
    Automatic = 3,

  }
}
