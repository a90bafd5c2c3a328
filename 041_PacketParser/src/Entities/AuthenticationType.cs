/*
 * Ways a user can authenticate, stored as short with PersianName labels; UserName is 0 and so is
 * the enum's default.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum AuthenticationType : short
    {
        [PersianName("نام کاربری")]
        UserName = 0,
        [PersianName("شماره موبایل")]
        Mobile = 1,
        [PersianName("کد اشتراک")]
        Code = 2,
        [PersianName("کارت")]
        Card = 3
    }
}
