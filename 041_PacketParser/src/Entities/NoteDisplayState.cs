using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities;

/// <summary>
/// No member has value 0, so a default instance matches neither name.
/// </summary>
public enum NoteDisplayState
{
    [PersianName("فقط کاربران")]
    User = 1,

    [PersianName("کاربران و مشتریان")]
    UserAndCustomer = 2
}
