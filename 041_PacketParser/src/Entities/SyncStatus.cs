using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// State of one synchronization run. A new log starts as Syncing.
    /// </summary>
    public enum SyncStatus : short
    {
        [PersianName("در حال همگام سازی")]
        Syncing = 0,

        [PersianName("موفق")]
        Success = 1,

        [PersianName("ناموفق")]
        Failed = 2,

        /// <summary>
        /// Other names used by callers for the same states.
        /// </summary>
        [PersianName("در حال همگام سازی")]
        Sending = Syncing,

        [PersianName("موفق")]
        Successful = Success,

        [PersianName("موفق")]
        Done = Success,

        [PersianName("ناموفق")]
        Fail = Failed,

        [PersianName("ناموفق")]
        Error = Failed,

    }
}
