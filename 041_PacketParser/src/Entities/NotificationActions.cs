/*
 * Has no access modifier, so it is internal to its assembly. It repeats NewsActions' values 0, 1,
 * 2, 5 and 6 and labels, without a reset member.
 */
using static PacketParser.PersianNameAttribute;
namespace PacketParser.Entities;

enum NotificationActions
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
    ReadResponse = 6
}
