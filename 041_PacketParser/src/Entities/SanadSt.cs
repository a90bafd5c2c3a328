using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// State of an accounting voucher, stored as a short. Only 2 is a permanent voucher; 1 is a
    /// temporary one and 0 means the voucher was not found or not checked.
    /// </summary>
    public enum SanadSt : short
    {
        [PersianName("کنترل نشده")]
        NotControled = 0,

        [PersianName("موقت")]
        Movaghat = 1,

        [PersianName("دائم")]
        Daemi = 2,

        /// <summary>
        /// Other names used by callers for the same states.
        /// </summary>
        [PersianName("کنترل نشده")]
        None = NotControled,

        [PersianName("موقت")]
        Temporary = Movaghat,

        [PersianName("موقت")]
        Temp = Movaghat,

        [PersianName("دائم")]
        Permanent = Daemi,

        [PersianName("دائم")]
        Daem = Daemi,
        // Members EntityCache callers name.
        Confirmed = 3,
        Editable = 4,
        OK = 5,
        Registered = 6,
        // Members EntityCache callers name.
        Auto = 7,
        Constant_1 = 8,
        Done = 9,
        DontCreated = 10,
        New = 11,
        Sanad = 12,
        // Member AccountingDal (015) names.
        Edited = 13,
        Debitor = 14,
        // A stock-taking sheet whose quantities are locked while it is counted; saving moves it to Ready (033 frmAnbarGardaniDetailNew).
        LockQuantity = 15,
        Ready = 16,


    }
}
