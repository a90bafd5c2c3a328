using System;
using System.Globalization;

namespace FormCustom.CurrencyTextBox
{
    /// <summary>
    /// The one Shamsi date check that <see cref="DateBoxFa"/> calls and PacketParser.Calendar (which holds
    /// the other calendar helpers it uses) does not have.
    /// </summary>
    public static class CLSCalendar
    {
        private static readonly PersianCalendar Persian = new PersianCalendar();

        /// <summary>True when the text is a Shamsi date "yyyy/mm/dd" that exists in the calendar.</summary>
        public static bool CheckShamsiDate(string dateSh)
        {
            if (string.IsNullOrWhiteSpace(dateSh))
                return false;
            var parts = dateSh.Trim().Split('/');
            if (parts.Length != 3
                || !int.TryParse(parts[0], out var year)
                || !int.TryParse(parts[1], out var month)
                || !int.TryParse(parts[2], out var day))
                return false;
            if (year < 1 || year > 9378 || month < 1 || month > 12 || day < 1)
                return false;
            return day <= Persian.GetDaysInMonth(year, month);
        }
    }
}
