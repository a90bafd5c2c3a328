/*
 * Uses the same codes as NoteActions, 0, 1, 2, 5, 6 and 7, and adds DeleteRequest at 8; 3 and 4
 * name no member.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
  public enum WebSerialActions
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
    
    [PersianName("درخواست حذف")]
    DeleteRequest = 8,
  }
}
