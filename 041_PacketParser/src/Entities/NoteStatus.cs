/*
 * Short-backed note states with Persian labels: unread 0, read 1, closed 2, deleted 3, and All 4,
 * labelled all.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

public enum NoteStatus : short
{
    [PersianName("خوانده نشده")]
    UnRead = 0,

    [PersianName("خوانده شده")]
    Read = 1,

    [PersianName("بسته شده")]
    Closed = 2,

    [PersianName("حذف شده")]
    Deleted = 3,

    [PersianName("همه")]
    All = 4,
}
