/*
 * Short-backed send state with PersianName labels; Faild has no explicit value and so takes 2, one
 * after Sended.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
  public enum enMessageSender : short
  {
    [PersianName("در صف ارسال")]
    Pending = 0, 
    
    [PersianName("ارسال شده")]
    Sended = 1,

    [PersianName("ارسال نشده")]
    Faild 

  }


}
