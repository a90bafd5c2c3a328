/*
 * Here ReadRequest is 3 and ReadResponse is 4, not 5 and 6 as in the other action enums, so map
 * between them by name, not by number.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
  public enum Web_TalaVaArzActions
  {
    [PersianName("نامشخص")]
    Unknown = 0,
    [PersianName("درخواست ذخیره")]
    SaveRequest = 1,

    [PersianName("پاسخ به درخواست ذخیره")]
    SaveResponse = 2,

    [PersianName("درخواست خواندن")]
    ReadRequest = 3,

    [PersianName("خواندن پاسخ")]
    ReadResponse = 4

  }
}
