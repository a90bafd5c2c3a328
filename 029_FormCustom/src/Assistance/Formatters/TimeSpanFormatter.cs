using System;
using PacketParser;

namespace FormCustom.Assistance.Formatters
{
    /// <summary>
    /// Grid cell formatter for worked times: a TimeSpan (or a count of minutes) is shown as hours and
    /// minutes of the whole span ("hhmm"), so a span over a day still reads 26:30. Anything else is
    /// shown as its text, and a null as empty.
    /// </summary>
    public class TimeSpanFormatter : IFormatProvider, ICustomFormatter
    {
        public object GetFormat(Type formatType)
        {
            return typeof(ICustomFormatter).Equals(formatType) ? this : null;
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            switch (arg)
            {
                case null: return "";
                case TimeSpan span: return Time.IntToTime((int)span.TotalMinutes);
                case int minutes: return Time.IntToTime(minutes);
                default: return arg.ToString();
            }
        }
    }
}
