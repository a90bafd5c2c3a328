/*
 * Int calendar kinds labelled by Description attributes, not PersianName: solar Hijri, lunar Hijri
 * and Gregorian.
 */
using System.ComponentModel;

namespace PacketParser.Entities
{
    public enum CalendarType : int
    {
        [Description("هجری شمسی")] PersianCalendar = 0,

        [Description("هجری قمری")] HijriCalendar = 1,

        [Description("میلادی")] GregorianCalendar = 2
    }
}
