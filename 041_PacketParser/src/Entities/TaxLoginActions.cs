/*
 * Login action codes 0 to 2 with PersianName labels; Unknown is the default.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
  public enum TaxLoginActions
  {
    [PersianName("نامشخص")]
    Unknown = 0,
    [PersianName("درخواست لاگین")]
    LoginRequest = 1,
    
    [PersianName("پاسخ به درخواست لاگین")]
    LoginResponse = 2,
  }
}
