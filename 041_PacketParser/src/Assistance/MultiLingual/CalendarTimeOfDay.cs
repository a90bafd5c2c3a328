using System;
using PacketParser.Assistance.MultiLingual.Interfaces;

namespace PacketParser
{
    /// <summary>
    /// A month's first or last day in the chosen calendar at a time of day ("00:00:00", "23:59:59"), as the
    /// time-attendance report filters and the holiday list bound their date ranges.
    /// </summary>
    public static class CalendarTimeOfDay
    {
        public static DateTime StartDayOfMonth(this ICalendar calendar, string date, string time) =>
            calendar.StartDayOfMonth(date).Date + TimeSpan.Parse(time);

        public static DateTime StartDayOfMonth(this ICalendar calendar, short month, int year, string time) =>
            calendar.StartDayOfMonth(month, year).Date + TimeSpan.Parse(time);

        public static DateTime EndDayOfMonth(this ICalendar calendar, string date, string time) =>
            calendar.EndDayOfMonth(date).Date + TimeSpan.Parse(time);

        public static DateTime EndDayOfMonth(this ICalendar calendar, short month, int year, string time) =>
            calendar.EndDayOfMonth(month, year).Date + TimeSpan.Parse(time);

        /// <summary>The last day of the month of a date written in the chosen calendar, at the time of day.</summary>
        public static DateTime EndDayOfMonthtCalendar(this string date, string time) =>
            LanguageAndCalendar.Instance.CaltureCalender.EndDayOfMonth(date, time);
    }
}
