using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Which documents a read request returns by their read flag. Both ignores the flag;
    /// InProgress marks documents that a reader has taken but not yet confirmed.
    /// </summary>
    public enum ReadStatus : short
    {
        [PersianName("همه")]
        Both = 0,

        [PersianName("خوانده شده")]
        Read = 1,

        [PersianName("خوانده نشده")]
        NotRead = 2,

        [PersianName("در حال خواندن")]
        InProgress = 3,

        /// <summary>
        /// Other names used by callers for the same filters.
        /// </summary>
        [PersianName("خوانده شده")]
        Readed = Read,

        [PersianName("خوانده نشده")]
        UnRead = NotRead,

        [PersianName("خوانده نشده")]
        Unread = NotRead,

        // A scale's new sale, waiting to be read by the accounting program (ScaleDal_CSharp).
        [PersianName("خوانده نشده")]
        Wait = NotRead,

        // The names the main server's business classes (050) give the same filters.
        OnlyRead = Read,
        ReadrdAlready = Read,
        OnlyNotRead = NotRead,
        NotReaded = NotRead,
    }
}
