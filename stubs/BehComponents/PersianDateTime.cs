// Stand-in for the BehComponents control library: a date of the Persian (solar Hijri) calendar converted
// with System.Globalization.PersianCalendar, the calendar types and button looks that MonthCalendarX
// takes, and the map location type that the customer form reads.
using System;
using System.Globalization;

namespace BehComponents
{
    public class PersianDateTime
    {
        private static readonly PersianCalendar Calendar = new PersianCalendar();

        /// <summary>The Persian date of a Gregorian date (its time of day is dropped).</summary>
        public PersianDateTime(DateTime date)
        {
            Year = Calendar.GetYear(date);
            Month = Calendar.GetMonth(date);
            Day = Calendar.GetDayOfMonth(date);
        }

        /// <summary>A Persian date; an invalid one throws ArgumentOutOfRangeException.</summary>
        public PersianDateTime(int year, int month, int day)
        {
            Calendar.ToDateTime(year, month, day, 0, 0, 0, 0);
            Year = year;
            Month = month;
            Day = day;
        }

        public int Year { get; }

        public int Month { get; }

        public int Day { get; }

        internal DateTime ToDateTime()
        {
            return Calendar.ToDateTime(Year, Month, Day, 0, 0, 0, 0);
        }

        public override string ToString()
        {
            return $"{Year:0000}/{Month:00}/{Day:00}";
        }
    }

    /// <summary>The calendar a MonthCalendarX shows: Gregorian, or Persian (Shamsi is the same calendar).</summary>
    public enum CalendarTypes
    {
        English = 0,
        Persian = 1,
        Shamsi = 2,
    }
}

namespace BehComponents.ButtonX
{
    /// <summary>Looks of the calendar's buttons; each maps to a WinForms FlatStyle.</summary>
    public enum ButtonStyles
    {
        Simple = 1,
        Flat = 2,
        SquareNoRadius = 3,
        SquareWhiteShiniy = 4,
    }
}

namespace BehComponents.WorldMap
{
    /// <summary>A place picked on a map: its names from country down to village, its ids and its coordinates.</summary>
    public class Location
    {
        public int IDLocations { get; set; }

        public int IDCountry { get; set; }

        public string Country { get; set; }

        public string State { get; set; }

        public string City { get; set; }

        public string County { get; set; }

        public string Village { get; set; }

        public double lat { get; set; }

        public double lon { get; set; }
    }
}
