using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using PacketParser;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Dal.Other;

namespace TimeAttendanceUI.Salary.UC
{
    /// <summary>
    /// One month of the programmable shift (FrmShiftProgrammable): a day (UCLblDay) from the given calendar date to the
    /// month's end, each with the shift codings of the shift lines that hold it. A plan newly taken from a shift
    /// (isFirst) follows the shift's weekdays and holiday rules; a stored plan's lines hold each of their days.
    /// </summary>
    public class UCMonth : UserControl
    {
        public List<UCLblDay> UcLblDays { get; } = new List<UCLblDay>();
        public string ContextGuid { get; }

        public UCMonth(string contextGuid, Font font, string stDateTime, List<ShiftDetView> shiftDetViews, List<Holiday> holidays, bool isFirst)
        {
            ContextGuid = contextGuid;
            var start = Utilities.CalendarToMiladi(stDateTime).Date;
            var end = Calendar.EndDayOfPersianMonth(start).Date;
            var days = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true };
            for (var day = start; day <= end; day = day.AddDays(1))
            {
                var isHoliday = holidays?.Any(p => p.DateM.Date == day) == true;
                var lines = shiftDetViews.Where(p => p.DateStartM.Date <= day && day <= p.DateFinishM.Date &&
                                                     (!isFirst || IsWorkDay(p, day, isHoliday))).ToList();
                var lblDay = new UCLblDay(day, lines.Select(p => p.ClsShiftCoding).ToList(),
                    lines.FirstOrDefault()?.WorkOnHolidaysWithOutFriDay ?? false,
                    lines.FirstOrDefault()?.Fritype ?? ShiftDet.FriDayType.EkhtiyariAndKarkard);
                if (font != null) lblDay.Font = font;
                UcLblDays.Add(lblDay);
                days.Controls.Add(lblDay);
            }

            Controls.Add(days);
            Controls.Add(new Label { Dock = DockStyle.Top, TextAlign = ContentAlignment.MiddleCenter, Text = Calendar.GetMonthName(start) + " " + Calendar.GetYearOfDateSh(start) });
        }

        /// <summary>
        /// Whether a shift line works on that day: its weekday (Saturday first) is one of the line's days, and on a
        /// holiday a Friday works only when the line's Friday kind is Elzami, another day when the line works on
        /// holidays.
        /// </summary>
        public static bool IsWorkDay(ShiftDetView line, DateTime day, bool isHoliday)
        {
            if (!line.DayOfWeeks[((int)day.DayOfWeek + 1) % 7]) return false;
            if (!isHoliday) return true;
            return day.DayOfWeek == DayOfWeek.Friday ? line.Fritype == ShiftDet.FriDayType.Elzami : line.WorkOnHolidaysWithOutFriDay;
        }
    }
}
