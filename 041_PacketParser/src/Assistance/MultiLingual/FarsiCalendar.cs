/*
 * Handles dates in the Shamsi calendar. Text dates in "yyyy/MM/dd" form are checked by CheckDate
 * and converted to and from DateTime through the shared Calendar helpers and a static
 * PersianCalendar, and month bounds are built at midnight. Most methods that take a date string
 * run CheckDate first. They answer bad input with a fallback value instead of throwing, and the
 * fallback differs from method to method. Translations come from BaseCalendar: GetAll loads the
 * file named by FileName and keeps it for later lookups.
 */
namespace PacketParser.Assistance.MultiLingual
{
    using System;
    using System.Collections.Concurrent;
    using System.Globalization;
    using System.Threading.Tasks;

    using BusinessLayer;
    using Entities;
    using Interfaces;

    /// <summary>
    /// Shamsi (Persian solar) implementation of the calendar contract, the counterpart of
    /// EnglishCalendar for Farsi and Arabic; dates are written "yyyy/MM/dd".
    /// </summary>
    public class FarsiCalendar : BaseCalendar, ICalendar
    {
        /// <summary>
        /// Static and shared by every instance; it checks month lengths and turns a Shamsi year,
        /// month and day into a DateTime.
        /// </summary>
        private static readonly PersianCalendar Persian = new PersianCalendar();

        public FarsiCalendar(string path) : base(path)
        {
        }

        public string AddToDate(int count, string date, EnPartDate part)
        {
            return PacketParser.Calendar.AddToShamsiDate((short)count, date, part);
        }

        /// <summary>
        /// Converts to Gregorian, lets PersianCalendar add the years (it shortens the day when the
        /// target month is shorter), and writes the result back in Shamsi; an invalid date comes
        /// back unchanged.
        /// </summary>
        public string AddYear(string Date, int yearCount)
        {
            if (!CheckDate(Date))
                return Date;
            return MiladiToCalendar(Persian.AddYears(CalendarToMiladi(Date), yearCount));
        }

        /// <summary>
        /// Unlike AddYear, an invalid date yields the text "0", not the input.
        /// </summary>
        public string AddMonth(string Date, int Count)
        {
            if (!CheckDate(Date))
                return "0";
            return PacketParser.Calendar.AddMonth(Date, Count);
        }

        public DateTime CalendarToMiladi(string dateParam)
        {
            return PacketParser.Calendar.ShamsiToMiladi(dateParam);
        }

        public bool CheckDate(string dateSh)
        {
            // Any of "/", "-" or "." separates the parts, so "1402-1-15" and "1402.01.15" are both
            // read; fewer than three parts is invalid.
            var parts = Text.SplitString(Text.FixString(dateSh), "/-.");
            if (parts.Count < 3)
                return false;
            int year = Utilities.ParseToInt(parts[0]), month = Utilities.ParseToInt(parts[1]), day = Utilities.ParseToInt(parts[2]);
            // A two-digit year is widened: 02 becomes 1402 and 99 becomes 1399.
            if (year < 100)
                year += year < 50 ? 1400 : 1300;
            // The checks run left to right, so GetDaysInMonth is reached only with year and month
            // in range, where it cannot throw; it rejects, for example, day 31 in months 7 to 12.
            return year >= 1 && year <= 9377 && month >= 1 && month <= 12 && day >= 1 && day <= Persian.GetDaysInMonth(year, month);
        }

        public DateTime EndDayOfMonth()
        {
            return PacketParser.Calendar.EndDayOfPersianMonth(DateTime.Now);
        }

        public DateTime EndDayOfMonth(string Date)
        {
            // An invalid date falls back to the current moment, not to a month end.
            return CheckDate(Date) ? PacketParser.Calendar.EndDayOfPersianMonth(Date) : DateTime.Now;
        }

        public DateTime EndDayOfMonth(short Month, int Year)
        {
            // There is no CheckDate here: a month or year outside PersianCalendar's range makes
            // ToDateTime throw.
            return Persian.ToDateTime(Year, Month, EndDayOfMonthInt(Month, Year), 0, 0, 0, 0);
        }

        public int EndDayOfMonthInt(short civilMonth, int civilyear)
        {
            return PacketParser.Calendar.EndDayOfMonth(civilMonth, civilyear);
        }

        public DateTime StartDayOfMonth()
        {
            return PacketParser.Calendar.StartDayOfPersianMonth(DateTime.Now);
        }

        public DateTime StartDayOfMonth(string Date)
        {
            return CheckDate(Date) ? PacketParser.Calendar.StartDayOfPersianMonth(Date) : DateTime.Now;
        }

        public DateTime StartDayOfMonth(short Month, int Year)
        {
            // Midnight of day 1; the CalendarTimeOfDay extensions add a time of day to it.
            return Persian.ToDateTime(Year, Month, 1, 0, 0, 0, 0);
        }

        public override string GetDayNameOfWeek(DateTime dateM)
        {
            return PacketParser.Calendar.GetDayNameOfWeek(dateM);
        }

        public string GetMonthName(string month)
        {
            var m = Utilities.ParseToInt(month);
            return Utilities.GetMonthName(m);
        }

        public string GetMonthName(DateTime date)
        {
            return PacketParser.Calendar.GetMonthName(date);
        }

        public string[] GetListOfMonth()
        {
            return PacketParser.Calendar.MonthNames;
        }

        public string MiladiToCalendar(DateTime dateM)
        {
            return PacketParser.Calendar.MiladiToShamsi(dateM);
        }

        public string MiladitoCalenderText(DateTime dateM)
        {
            return PacketParser.Calendar.MiladitoShamsiFarsi(dateM);
        }

        public string Today()
        {
            return PacketParser.Calendar.MiladiToShamsi(DateTime.Now);
        }

        /// <summary>
        /// Day name, day and month, e.g. "شنبه 12 فروردین".
        /// </summary>
        public string ToLongDateWithoutYear(DateTime dateM)
        {
            return $"{PacketParser.Calendar.GetDayNameOfWeek(dateM)} {Persian.GetDayOfMonth(dateM)} {PacketParser.Calendar.GetMonthName(dateM)}";
        }

        public string ToShortDate(DateTime dateM)
        {
            return PacketParser.Calendar.MiladiToShamsi(dateM);
        }

        public int GetMonthOfDate(string date)
        {
            return GetMonthOfDate_(date);
        }

        public string GetPartday(string date, EnPartDate type)
        {
            return GetPartday_(date, type);
        }

        public int GetYearOfDate(string date)
        {
            return GetYearOfDate_(date);
        }

        public int GetDayOfDate(string date)
        {
            return GetDayOfDate_(date);
        }

        public string Minutes2TimeFormat(int min)
        {
            return Minutes2TimeFormat_(min);
        }

        public string ToLongTimeString(DateTime dateM)
        {
            return ToLongTimeString_(dateM);
        }

        public string DateToFormatTime(DateTime dt)
        {
            return DateToFormatTime_(dt);
        }

        public async Task<ReturnedSaveFuncInfoWithValue<ConcurrentDictionary<string, string>>> GetAll()
        {
            // The loaded dictionary replaces LstLangauge only on success, so a failed read keeps
            // the earlier translations.
            ReturnedSaveFuncInfoWithValue<ConcurrentDictionary<string, string>> ret = await this.GetAll(FileName);
            if (!ret.HasError && ret.value != null)
            {
                LstLangauge = ret.value;
            }
            return ret;
        }

        public void Dispose()
        {
        }
    }
}
