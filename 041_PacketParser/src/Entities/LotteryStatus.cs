/*
 * Short-backed lottery states, each with a Persian label: paid 0, not paid 1, drawn 2, not drawn
 * 3, deleted 4 and did not win 5.
 */
using static PacketParser.PersianNameAttribute;
namespace PacketParser.Entities;

public enum LotteryStatus : short
{
    [PersianName("پرداخت شده")]
    Paid = 0,

    [PersianName("پرداخت نشده")]
    NotPaid = 1,

    [PersianName("قرعه کشی شده")]
    QoreKeshiShode = 2,

    [PersianName("قرعه کشی نشده")]
    QoreKeshiNashode = 3,

    [PersianName("حذف شده")]
    Deleted = 4,

    [PersianName("برنده نشده")]
    Loser = 5
}
