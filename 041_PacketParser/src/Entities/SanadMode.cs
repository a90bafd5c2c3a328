/*
 * Short-backed mode with PersianName labels; None is 0 and so the default, and Automatic is 1.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
  public enum SanadMode : short
  {
    [PersianName("نامشخص")]
    None = 0,

    [PersianName("اتومات")]
    Automatic = 1,

    [PersianName("عادی")]
    Manual = 2,

    [PersianName("مرکب")]
    Mixed = 2,
  }
}
