/*
 * Action codes with PersianName labels; the values 3 and 4 are unused, so casting either one gives
 * no named member.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
  public enum IntroductionMethodActions
  {
    [PersianName("نامشخص")]
    Unknown = 0,
    [PersianName("درخواست ذخیره")]
    SaveRequest = 1,

    [PersianName("پاسخ به درخواست ذخیره")]
    SaveResponse = 2,

    [PersianName("درخواست خواندن")]
    ReadRequest = 5,

    [PersianName("سینک")]
    ReadResponse = 6,

    [PersianName("ریست")]
    Reset = 7,

  }
}
