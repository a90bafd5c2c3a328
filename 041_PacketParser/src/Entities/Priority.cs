using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Priority of a ticket, and of an entity waiting to be sent to the server. Normal is the zero
    /// value, so default(Priority) sends at normal priority.
    /// </summary>
    public enum Priority : short
    {
        [PersianName("عادی")]
        Normal = 0,

        [PersianName("کم")]
        Low = 1,

        [PersianName("زیاد")]
        High = 2,

        [PersianName("فوری")]
        Urgent = 3,

        /// <summary>
        /// Another name used by callers for normal priority.
        /// </summary>
        [PersianName("عادی")]
        Medium = Normal,
        // Members EntityCache callers name.
        A = 4,
        DoNot = 5,
        Error = 6,
        First = 7,
        PrimaryDatabase = 8,
        Request = 9,
        Send = 10,
        System = 11,
        WaitForPreSent = 12,
        Worker = 13,
        _2 = 14,
        SaveIntoFailedList = 15,
        // The fiscal-year transfer (033 TransferMali) saves with no priority.
        No = 16,
        // Members the main server (Server.Core) names.
        AboveNormal,
        Critial,
        Emergency,
        Hi,
        Highest,
        Hight,
        Intermediate,
        MediumImmadiate,
        Middle,
        MustBeSent,
        RealTimeData,
        Sync,
        Top,
        high
    }
}
