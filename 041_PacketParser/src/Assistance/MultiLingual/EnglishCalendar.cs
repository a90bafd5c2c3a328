/*
 * Implements the calendar interface for the Gregorian calendar on top of the base class's string
 * helpers and translation lookup. Dates travel as strings: parsing goes through CalendarToMiladi
 * and CheckDate (DateTime.Parse in the current culture), and output goes through MiladiToCalendar,
 * which is DateTime.ToString. Month lengths come from EndDayOfMonthInt, which probes candidate
 * last days with CheckDate. AddToDate and the EndDayOfMonth overloads build on it. Many methods
 * catch and log exceptions and return a fallback value such as "", "0" or DateTime.Now instead of
 * throwing. A separate semaphore in this class guards translation lookups, and Dispose releases
 * it.
 */
namespace PacketParser.Assistance.MultiLingual
{
    using System;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;
    using System.Collections.Concurrent;
    using System.Threading.Tasks;

    using BusinessLayer;
    using Entities;
    using Interfaces;

    public class EnglishCalendar : BaseCalendar, ICalendar
    {
        #region 'Fields'

        /// <summary>
        /// Month names in Persian script, indexed by month number minus one. January is index 0.
        /// </summary>
        public static readonly string[] InternationalmonthNames = new string[]
        {
            "ژانویه", "فوریه", "مارس", "آپریل", "می", "ژوئن", "جولای", "آگوست", "سپتامبر", "اکتبر", "نوامبر", "دسامبر"
        };

        #endregion

        #region 'Propert'



        private bool isCached;

        private bool IsDisposed { get; set; }

        /// <summary>
        /// Private to this class and separate from the base class's file-read semaphore. It only
        /// serializes GetValueAsync below, and it is the one Dispose releases.
        /// </summary>
        private System.Threading.SemaphoreSlim _fileReadSemaphore = new System.Threading.SemaphoreSlim(1, 1);

        #endregion

        #region 'Constructor'
        public EnglishCalendar(string path) : base(path)
        {
        }

        #endregion

        #region 'Method'



        /// <summary>
        /// Invalid input does not fail. A string shorter than 7 characters, a split count other
        /// than 3, or an out-of-range day, month or year all return the current date as text. Day
        /// steps add count days directly. Month steps add count times one month's length. For
        /// example, +1 from 2021/03/15 adds 31 days to reach 2021/04/15, and +2 from 2021/01/10
        /// adds 62 days to reach 2021/03/13.
        /// </summary>
        public string AddToDate(int count, string date, EnPartDate part)
        {
            try
            {
                if (date.Length < 7)
                {
                    return MiladiToCalendar(DateTime.Now);
                }

                date = date.Trim();

                List<string> dateList = date.Trim().SplitString("/");
                if (dateList.Count != 3)
                {
                    return MiladiToCalendar(DateTime.Now);
                }

                int year = int.Parse(dateList[0]);
                int month = int.Parse(dateList[1]);
                int day = int.Parse(dateList[2]);

                if (day <= 0 || day > 31)
                {
                    return MiladiToCalendar(DateTime.Now);
                }
                if (month <= 0 || month > 12)
                {
                    return MiladiToCalendar(DateTime.Now);
                }
                // Two-digit years are taken as 20xx, so "21/03/05" uses 2021. The converted year
                // is used only by the range check and the month-length lookup;
                // the base date still comes from parsing the original string.
                if (year.ToString().Length <= 2)
                {
                    year = 2000 + year;
                }

                if (year <= 1900 || year >= 2200)
                {
                    return MiladiToCalendar(DateTime.Now);
                }

                DateTime miladiDate = CalendarToMiladi(date);
                int countDayForAdd = 0;

                switch (part)
                {
                    case EnPartDate.Day:
                        countDayForAdd = count;
                        break;
                    case EnPartDate.Mounth:
                        if (count < 0)
                        {
                            month--;                       // when month is back, need to reduect 1 month:
                            if (month == 0)
                            {
                                month = 12;
                                year--;
                            }
                        }

                        // For a backward step the previous month's length is used. So -1 from
                        // 2021/03/15 uses February's 28 days and lands on 2021/02/15.
                        countDayForAdd = count * EndDayOfMonthInt((short)month, year);
                        break;
                    case EnPartDate.Year:
                        // AddYears clamps Feb 29 to Feb 28 when the target year is not a leap year.
                        miladiDate = miladiDate.AddYears(count);
                        break;
                    default:
                        break;
                }

                // For the Year case countDayForAdd is still 0, so this adds nothing after
                // AddYears.
                miladiDate = miladiDate.AddDays(countDayForAdd);

                return MiladiToCalendar(miladiDate);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return "";
            }
        }

        public string AddYear(string Date, int yearCount)
        {
            try
            {
                // An unparsable date comes back unchanged rather than as an error.
                if (!CheckDate(Date))
                {
                    return Date.ToString();
                }

                // Assumes year, month, day order in the tokens. The result uses DateTime.ToString,
                // so it includes a time part in the current culture's format.
                List<string> DateArray = Date.SplitString(" /\\\r\n\t)(-_=+%$@*|><,`~'\".?؟،;:");

                GregorianCalendar myCal = new GregorianCalendar();
                DateTime myDT1 = new DateTime(Convert.ToInt32(DateArray[0]), Convert.ToInt32(DateArray[1]), Convert.ToInt32(DateArray[2]), myCal);

                return myCal.AddYears(myDT1, yearCount).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return "";
            }
        }
        public DateTime CalendarToMiladi(string dateParam)
        {
            return dateParam.ParseToDate();
        }

        public bool CheckDate(string dateSh)
        {
            try
            {
                // Parsing follows the current culture. A null string makes Parse throw, which the
                // catch also maps to false.
                DateTime.Parse(dateSh);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public DateTime EndDayOfMonth(string Date)
        {
            // Disposed automatically when the method exits.
            using var JM = new JaegerMonitor();
            try
            {
                if (!CheckDate(Date))
                {
                    return DateTime.Now;
                }

                List<string> DateArray = Date.SplitString(" /\\\r\n\t)(-_=+%$@*|><,`~'\".?؟،;:");

                int Year = DateArray[0].ParseToInt();
                short Month = DateArray[1].ParseToShort();

                int endDay = EndDayOfMonthInt(Month, Year);

                // Rebuilds the date from the original year and month tokens with the computed last
                // day. For example, "2024/2/10" becomes "2024/2/29" before conversion.
                return CalendarToMiladi(DateArray[0] + "/" + DateArray[1] + "/" + endDay.ToString());
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "solarDate:" + Date);
                return DateTime.Now;
            }
        }

        public DateTime EndDayOfMonth(short Month, int Year)
        {
            try
            {
                string endday = EndDayOfMonthInt(Month, Year).ToString();
                // The format string has a space before the first slash, so 2021 and 2 produce
                // "2021 /2/28" for CalendarToMiladi.
                return CalendarToMiladi(string.Format("{0} /{1}/{2}", Year, Month, endday));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Finds the month length by probing whether day 31, then 30, then 29 parses; anything else
        /// is assumed 28.
        /// </summary>
        public int EndDayOfMonthInt(short civilMonth, int civilyear)
        {
            using var JM = new JaegerMonitor();
            try
            {
                if (CheckDate(string.Format("{0}/{1}/31", civilyear, civilMonth)))
                {
                    return 31;
                }

                if (CheckDate(string.Format("{0}/{1}/30", civilyear, civilMonth)))
                {
                    return 30;
                }

                // For example, with 2024 and 2, day 31 and day 30 fail to parse and day 29 parses,
                // so the result is 29. For 2023 all three fail and the result is 28.
                if (CheckDate(string.Format("{0}/{1}/29", civilyear, civilMonth)))
                {
                    return 29;
                }

                return 28;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            // Reached only when the probing throws, so any such failure reports 30 days.
            return 30;
        }

        public override string GetDayNameOfWeek(DateTime dateM)
        {
            switch (dateM.DayOfWeek)
            {
                case DayOfWeek.Friday:
                    return "Friday";
                case DayOfWeek.Monday:
                    return "Monday";
                case DayOfWeek.Saturday:
                    return "Saturday";
                case DayOfWeek.Sunday:
                    return "Sunday";
                case DayOfWeek.Thursday:
                    return "Thursday";
                case DayOfWeek.Tuesday:
                    return "Tuesday";
                case DayOfWeek.Wednesday:
                    return "Wednesday";
                default:
                    return null;
            }
        }

        public string GetMonthName(string month)
        {
            // "03" maps to index 2. A month outside 1 to 12 makes the array index throw, and
            // nothing here catches it.
            return InternationalmonthNames[month.ParseToInt() - 1];
        }

        public string GetMonthName(DateTime date)
        {
            return InternationalmonthNames[date.Month - 1];
        }

        public string MiladiToCalendar(DateTime dateM)
        {
            // Uses the current culture's default pattern, including the time part. AddToDate
            // returns this form.
            return dateM.ToString();
        }

        public DateTime StartDayOfMonth()
        {
            return new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
        }

        public DateTime StartDayOfMonth(short Month, int Year)
        {
            return new DateTime(Year, Month, 1);
        }

        public string Today()
        {
            // Returns the current local date and time in the current culture's default pattern.
            return DateTime.Now.ToString();
        }

        public string ToLongDateWithoutYear(DateTime dateM)
        {
            string Result = "";
            try
            {
                CultureInfo persianCulture;
                var persianDateTimeFormat = new GregorianCalendar();
                persianCulture = CultureInfo.CreateSpecificCulture("en-En");
                // DayNames is indexed by the DayOfWeek value, where Sunday is 0. Only the weekday
                // and the day number are English; the month comes from the Persian-script table.
                // For example, 2021-03-05 gives "Friday 5 مارس".
                Result = persianCulture.DateTimeFormat.DayNames[(int)persianDateTimeFormat.GetDayOfWeek(dateM)] + " " + persianDateTimeFormat.GetDayOfMonth(dateM).ToString() + " " + GetMonthName(dateM);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return "";
            }
            return Result;
        }

        public string ToShortDate(DateTime dateM)
        {
            // In a custom format "/" is the culture's date separator, so the output can use a
            // different character on some machines.
            return dateM.ToString("yyyy/MM/dd");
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

        public string Minutes2TimeFormat(int min)
        {
            return Minutes2TimeFormat_(min);
        }

        public int GetDayOfDate(string date)
        {
            return GetDayOfDate_(date);
        }

        public string ToLongTimeString(DateTime dateM)
        {
            return ToLongTimeString_(dateM);
        }

        public DateTime EndDayOfMonth()
        {
            using var JM = new JaegerMonitor();
            try
            {
                int year = DateTime.Now.Year;
                short month = short.Parse(DateTime.Now.Month.ToString());
                int endDay = EndDayOfMonthInt(month, year);

                return CalendarToMiladi(string.Format("{0}/{1}/{2}", year, month, endDay.ToString()));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("solarDate:{0}", DateTime.Now));
                return DateTime.Now;
            }
        }

        public DateTime StartDayOfMonth(string Date)
        {
            // A date without three slash-separated parts yields 0 for the year and month, and the
            // DateTime constructor then throws. A "00" year becomes 1400.
            return new DateTime(GetYearOfDate(Date), GetMonthOfDate(Date), 1);
        }

        public string AddMonth(string Date, int Count)
        {
            try
            {
                if (!CheckDate(Date))
                {
                    // Unparsable input returns "0", while an exception during the addition returns
                    // "".
                    return "0";
                }

                List<string> DateArray = Date.SplitString(" /\\\r\n\t)(-_=+%$@*|><,`~'\".?؟،;:");
                GregorianCalendar myCal = new GregorianCalendar();

                DateTime First = new DateTime(Convert.ToInt32(DateArray[0]), Convert.ToInt32(DateArray[1]), Convert.ToInt32(DateArray[2]), myCal);

                // GregorianCalendar.AddMonths clamps the day to the target month's length, so
                // 2021/01/31 plus one month gives 2021/02/28.
                return myCal.AddMonths(First, Count).ToString();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return "";
            }
        }

        public string MiladitoCalenderText(DateTime dateM)
        {
            string miladiDate = "";
            try
            {
                // The date text comes from MiladiToCalendar, so GetYearOfDate and GetMonthOfDate
                // can read it only when the culture's default pattern puts the year first with '/'
                // separators. Otherwise the parts come out as 0.
                string Dateshamsi = MiladiToCalendar(dateM);
                string Dayname = GetDayNameOfWeek(Dateshamsi.CalendarToMiladi());

                // The last slot is filled with the day number of the date.
                miladiDate = string.Format("{0} {1}/{2}/{3}", GetDayNameOfWeek(dateM), GetYearOfDate(Dateshamsi), GetMonthOfDate(Dateshamsi), GetDayOfDate(Dateshamsi));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return miladiDate;
        }

        public string[] GetListOfMonth()
        {
            return InternationalmonthNames;
        }

        public string DateToFormatTime(DateTime dt)
        {
            return DateToFormatTime_(dt);
        }

        /// <summary>
        /// Reloads the file through the base method and replaces the cached dictionary only on
        /// success. A failed reload keeps the previous translations.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<ConcurrentDictionary<string, string>>> GetAll()
        {
            ReturnedSaveFuncInfoWithValue<ConcurrentDictionary<string, string>> ret = await this.GetAll(FileName);
            if (!ret.HasError)
            {
                LstLangauge = ret.value;
            }

            return ret;
        }



        /// <summary>
        /// Hides the base method with the same name, so which body runs depends on the static type
        /// of the reference. Both return "" for an empty key and the key itself when no translation
        /// is available.
        /// </summary>
        public async Task<string> GetValueAsync(string key)
        {

            await _fileReadSemaphore.WaitAsync();

            try
            {
                if (string.IsNullOrEmpty(key))
                {
                    return "";
                }
                if (LstLangauge == null)
                {
                    return key;
                }
                if (LstLangauge.TryGetValue(key, out string Value))
                {
                    return Value;
                }
                return key;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return key;
            }
            finally
            {
                _fileReadSemaphore.Release();
            }
        }



        public void Dispose()
        {
            try
            {
                // A repeated call returns early, so the semaphore is disposed only once. The base
                // class's semaphore is not disposed here.
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;
                _fileReadSemaphore?.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        #endregion
    }
}
