using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

/// <summary>
/// No member has value 0, so a default instance matches neither name.
/// </summary>
public enum NoteDisplayState
{
    // No flag: the start a note's visibility is built from (033 frmNoteNew).
    Normal = 0,

    [PersianName("فقط کاربران")]
    User = 1,

    [PersianName("کاربران و مشتریان")]
    UserAndCustomer = 2,
    // Flag names EntityCache's notes use: shown to the writer, to all users, to the cashier.
    [PersianName("فقط خودم")]
    ShowForMySelf = 4,
    [PersianName("همه کاربران")]
    ShowForAll = 8,
    [PersianName("صندوقدار")]
    ShowForCashier = 16,
    // Shown to cashiers other than the note's own (JallaLio's note search).
    TahvilNaDarKhazaneh = 32
}
