/*
 * The ticket part's tabs, 0 to 4: general details, users, access levels, persons and SMS, each
 * with a Persian caption.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnTicketPartTab : short
    {
        [PersianName("مشخصات عمومی")] PublicInfo = 0,
        [PersianName("کاربران")] Users = 1,
        [PersianName("سطوح دسترسی")] Access = 2,
        [PersianName("اشخاص")] Person = 3,
        [PersianName("پیامک")] Sms = 4,
    }
}
