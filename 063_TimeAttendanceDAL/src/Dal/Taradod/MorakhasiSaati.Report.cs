using System;
using PacketParser;

namespace TimeAttendanceDAL.Dal.Taradod
{
    /// <summary>The hourly leave as the leave report and the hourly leave list show it: whose, and when.</summary>
    public partial class MorakhasiSaati
    {
        public int PersonID { get; set; }

        public string PersonFullName { get; set; }

        /// <summary>The leave punch's date and time.</summary>
        public DateTime DateFrom { get; set; }

        /// <summary>The day's name in the program's calendar, as the daily leave's Dow.</summary>
        public string DayOfWeek => LanguageAndCalendar.Instance.CaltureCalender.GetDayNameOfWeek(DateFrom);
    }
}
