using PacketParser.Assistance.MultiLingual;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser
{
    /// <summary>
    /// The Calendar helpers in extension form (date.MiladiToShamsi()). They live apart from
    /// Calendar so that files importing Calendar with using static can also call them by their
    /// bare names.
    /// </summary>
    public static class CalendarExtensions
    {
        public static string MiladiToShamsi(this DateTime dateM)
            => Calendar.MiladiToShamsi(dateM);

        public static string MiladiToShamsi(this DateTime? dateM)
            => Calendar.MiladiToShamsi(dateM);

        public static string MiladiToCalture(this DateTime dateM)
            => Calendar.MiladiToCalture(dateM);

        public static string MiladiToCalture(this DateTime? dateM)
            => Calendar.MiladiToCalture(dateM);

        public static string ToShamsiDateTime(this DateTime dateM)
            => Calendar.ToShamsiDateTime(dateM);

        public static DateTime ShamsiToMiladi(this string dateSh)
            => Calendar.ShamsiToMiladi(dateSh);

        public static int GetYearOfDateSh(this string dateSh)
            => Calendar.GetYearOfDateSh(dateSh);

        public static int GetYearOfDateSh(this DateTime dateM)
            => Calendar.GetYearOfDateSh(dateM);

        public static int GetMonthOfDate(this string dateSh)
            => Calendar.GetMonthOfDate(dateSh);

        public static int GetDayOfDateSh(this string dateSh)
            => Calendar.GetDayOfDateSh(dateSh);

        public static string GetMonthName(this DateTime dateM)
            => Calendar.GetMonthName(dateM);

        public static string GetMonthName(this string dateSh)
            => Calendar.GetMonthName(dateSh);

        public static string GetDayNameOfWeek(this DateTime dateM)
            => Calendar.GetDayNameOfWeek(dateM);

        public static int GetWeekNumber(this DateTime dateM, CalendarWeekRule rule)
            => Calendar.GetWeekNumber(dateM, rule);

        public static DateTime StartDayOfPersianMonth(this DateTime dateM, string time = "00:00:00")
            => Calendar.StartDayOfPersianMonth(dateM, time);

        public static DateTime StartDayOfPersianMonth(this string dateSh)
            => Calendar.StartDayOfPersianMonth(dateSh);

        public static DateTime EndDayOfPersianMonth(this DateTime dateM, string time = "00:00:00")
            => Calendar.EndDayOfPersianMonth(dateM, time);

        public static DateTime EndDayOfPersianMonth(this string dateSh)
            => Calendar.EndDayOfPersianMonth(dateSh);

        public static DateTime GetFirstDayOfWeek(this DateTime dateM, string time = "00:00:00")
            => Calendar.GetFirstDayOfWeek(dateM, time);

        public static DateTime GetEndDayOfWeek(this DateTime dateM, string time = "00:00:00")
            => Calendar.GetEndDayOfWeek(dateM, time);

        public static string AddMonth(this string dateSh, int count)
            => Calendar.AddMonth(dateSh, count);

        public static string DateToFormatTime(this DateTime dateM)
            => Calendar.DateToFormatTime(dateM);

        public static string DateToFormatTime(this DateTime? dateM)
            => Calendar.DateToFormatTime(dateM);
    }
}
