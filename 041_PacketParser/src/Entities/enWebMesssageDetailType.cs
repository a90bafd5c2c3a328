/*
 * Short-backed detail kinds with PersianName labels; None is 3, not 0, so the zero default is
 * Message, and TxtLink follows as 4.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
  public enum enWebMesssageDetailType : short
  {
    [PersianName("پیام")]
    Message = 0,

    [PersianName("فایل")]
    File = 1,

    [PersianName("آدرس اینترنتی")]
    Url = 2,

    [PersianName("نامشخص")]
    None = 3,
    // Members the main server (Server.Core) names.
    TxtLink
}


}
