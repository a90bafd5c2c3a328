using System;

namespace PacketParser
{
    /// <summary>
    /// The program's working date. With SystemDate it is the machine's clock; otherwise it is the
    /// temporary date last set through DateM (the date dialog), at the current time of day.
    /// </summary>
    public static class DateManagment
    {
        private static DateTime _date = DateTime.Now;

        /// <summary>
        /// True while the program works on the machine's date; false after a temporary date is set.
        /// </summary>
        public static bool SystemDate { get; set; } = true;

        public static DateTime DateM
        {
            get => SystemDate ? DateTime.Now : _date.Date + DateTime.Now.TimeOfDay;
            set => _date = value;
        }

        public static string DateSh => Calendar.MiladiToShamsi(DateM);
        public static string ShortTime => DateTime.Now.ToString("HH:mm");
        public static int Year => DateM.Year;
        public static int Month => DateM.Month;
        public static int Day => DateM.Day;
    }
}
