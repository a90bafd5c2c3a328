using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    /// <summary>
    /// Starts at 1, so 0 means no notification kind.
    /// </summary>
    public enum EnMainNotification : short
    {
        [PersianName("یادآوری اقساط دارای تاخیر")]
        DelayedInstallments = 1,       // یادآوری اقساط دارای تاخیر

        [PersianName("یادآوری چک ها و اقساط")]
        ChequeReminder = 2,            // یادآوری چک ها و ...

        [PersianName("یادآوری دوره ویزیت")]
        VisitPriod = 3,                 //یادآوری دوره ویزیت اشخاص

        [PersianName("یادآوری سررسید اسناد یادداشت")]
        SanadNote = 4,                 //یادآوری سررسید اسناد یادداشت

        [PersianName("یادآوری وضعیت اسناد")]
        SanadStatusReport = 5,         //یادآوری وضعیت اسناد

        /// <summary>
        /// Refers to documents not yet sent to the server, not to server health.
        /// </summary>
        [PersianName("اسناد ارسال نشده به سرور")]
        ServerStatus = 6,              //اسناد ارسال نشده به سرور

        [PersianName("بازیابی اسناد و فاکتورها")]
        SaveTemp = 7,                  // بازیابی اسناد و فاکتورها

        [PersianName("یادداشت ها")]
        Notes = 8                      // نمایش یادداشت های نرم افزار
    }

}
