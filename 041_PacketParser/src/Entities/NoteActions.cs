/*
 * Uses the same codes as IntroductionMethodActions, 0, 1, 2, 5, 6 and 7, leaving 3 and 4 without a
 * member; Unknown is the default.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
  public enum NoteActions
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
