using System;

namespace PacketParser.Assistance.MultiLingual.Interfaces
{
    /// <summary>
    /// Calendar of the chosen language (FarsiCalendar for Shamsi, EnglishCalendar for Gregorian):
    /// dates are written and read in that calendar's text form.
    /// </summary>
    public interface ICalendar
    {
        string MiladiToCalendar(DateTime dateM);
        DateTime CalendarToMiladi(string dateParam);
        string Today();
        string ToLongDateWithoutYear(DateTime dateM);
        string GetDayNameOfWeek(DateTime dateM);
        string GetMonthName(DateTime date);
        int GetYearOfDate(string date);
        int GetMonthOfDate(string date);
        int GetDayOfDate(string date);
        DateTime StartDayOfMonth();
        DateTime StartDayOfMonth(string Date);
        DateTime StartDayOfMonth(short Month, int Year);
        DateTime EndDayOfMonth();
        DateTime EndDayOfMonth(string Date);
        DateTime EndDayOfMonth(short Month, int Year);
    }
}
