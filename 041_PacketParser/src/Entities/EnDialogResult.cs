using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Same numbers as the Windows Forms DialogResult, so casting by value keeps the meaning.
    /// </summary>
    public enum EnDialogResult : short
    {
        None = 0,
        OK = 1,
        Cancel = 2,
        Abort = 3,
        Retry = 4,
        Ignore = 5,
        Yes = 6,
        No = 7,
        /// <summary>No answer is stored: the new-version pop-up shows that version again.</summary>
        NoExist = 8
    }
}
