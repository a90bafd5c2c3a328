/*
 * Builds a one-month programmable shift calendar from one shift line and one holiday through the
 * Month helper, then checks which day labels carry the line's coding and how a clicked day is
 * cleared. Other tests drive the split window's date check, the pay slip window's overtime pricing
 * (with the window shown and its messages pumped), and the cell time parser on typed strings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceUI.Salary.Forms;
using TimeAttendanceUI.Salary.Shift;
using TimeAttendanceUI.Salary.UC;
using Xunit;

namespace TimeAttendanceUI.Tests
{
    /// <summary>
    /// The shift windows' jobs that run without SQL Server: the programmable shift's month plan (which days a shift
    /// line's coding falls on), the split of a shift line's range, the typed time of the sport club report's cells, and
    /// the pay slip's time lines (their insurance and tax, read from SQL Server, take their error path).
    /// </summary>
    public class ShiftTests
    {
        /// <summary>
        /// Passed as the context to every object and window built in these tests.
        /// </summary>
        private const string Context = "shift-tests";

        // 1403/07/01 is Sunday 2024-09-22; Mehr has 30 days. The line works Saturday to Wednesday; Tuesday 1403/07/03 is
        // a holiday.
        private static UCMonth Month(bool isFirst, bool worksOnHolidays)
        {
            // The line's range covers all of Mehr 1403 (2024-09-22 to 2024-10-21), so only the
            // weekday flags and the holiday decide which days get coding 3.
            var line = new ShiftDetView(Context)
            {
                DateStartM = new DateTime(2024, 9, 1), DateFinishM = new DateTime(2024, 12, 31),
                DayOfWeeks = new[] { true, true, true, true, true, false, false },
                WorkOnHolidaysWithOutFriDay = worksOnHolidays,
                ClsShiftCoding = new ShiftCodeing { Id = 3, H1 = 8, H2 = 16 }
            };
            var holiday = new Holiday(Context) { DateM = new DateTime(2024, 9, 24) };
            // isFirst is passed through unchanged; the first test shows that true plans days from
            // the line while false leaves every day with a single coding.
            return new UCMonth(Context, SystemFonts.DefaultFont, "1403/07/01", new List<ShiftDetView> { line },
                new List<Holiday> { holiday }, isFirst);
        }

        [Fact]
        public void ProgrammableMonthPlansTheShiftsWorkDaysOnlyWhenTakenFromAShift()
        {
            using var fromShift = Month(isFirst: true, worksOnHolidays: false);
            var days = fromShift.UcLblDays;
            Assert.Equal(30, days.Count);
            Assert.Equal(new DateTime(2024, 9, 22), days[0].DateM);
            // A day is planned when any of its codings has the line's Id 3; Single works on the
            // day number because the month runs 22 to 30 September, then 1 to 21 October, so no
            // number repeats.
            bool Planned(int day) => days.Single(d => d.DateM.Day == day).tShiftCodeings.Any(c => c.Id == 3);
            Assert.True(Planned(22));   // Sunday
            Assert.False(Planned(24));  // the holiday Tuesday
            Assert.False(Planned(26));  // Thursday
            Assert.False(Planned(27));  // Friday
            Assert.True(Planned(28));   // Saturday

            // With holiday work allowed, the holiday Tuesday holds exactly one coding.
            using var onHolidays = Month(isFirst: true, worksOnHolidays: true);
            Assert.Single(onHolidays.UcLblDays.Single(d => d.DateM.Day == 24).tShiftCodeings);

            // Not first: every day, even Thursday, Friday and the holiday, holds exactly one
            // coding.
            using var stored = Month(isFirst: false, worksOnHolidays: false);
            Assert.All(stored.UcLblDays, d => Assert.Single(d.tShiftCodeings));
        }

        [Fact]
        public void PickedDayTakesTheGroupChangeAndIsClearedByReset()
        {
            using var month = Month(isFirst: true, worksOnHolidays: false);
            var thursday = month.UcLblDays.Single(d => d.DateM.Day == 26);
            // OnClick is protected, so it is called by reflection to act as a click on Thursday
            // 2024-09-26.
            thursday.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(thursday, new object[] { EventArgs.Empty });
            Assert.True(thursday.isSelected);
            // Gives the day a coding other than the plan's before the reset.
            thursday.tShiftCodeings = new List<ShiftCodeing> { new ShiftCodeing { Id = 9 } };
            thursday.ResetLblDay();
            Assert.False(thursday.isSelected);
            Assert.Equal(Color.LightGreen, thursday.BackColor);
        }

        [Theory]
        [InlineData("1403/05/01", "1403/05/10")] // from on the line's first day
        [InlineData("1403/05/10", "1403/05/05")] // to before from
        [InlineData("1403/05/10", "1403/12/29")] // to on the line's last day
        public async Task SplitRejectsDatesNotInsideTheLine(string from, string to)
        {
            var line = new ShiftDet(Context)
            {
                DateStartM = PacketParser.Utilities.CalendarToMiladi("1403/05/01"),
                DateFinishM = PacketParser.Utilities.CalendarToMiladi("1403/12/29")
            };
            using var frm = new FrmShiftSplit(Context, line);
            // A refused split returns false and leaves the second line null.
            Assert.False(await frm.SplitAsync(PacketParser.Utilities.CalendarToMiladi(from), PacketParser.Utilities.CalendarToMiladi(to)));
            Assert.Null(frm.ClsShiftDet2);
        }

        /// <summary>
        /// Searches the whole control tree; Single fails the test if the name is missing or found
        /// twice.
        /// </summary>
        private static Control Find(Form form, string name) => form.Controls.Find(name, true).Single();

        [Fact]
        public void PaySlipShowsTheSlipAndPricesAnEditedTimeLine()
        {
            // 600 overtime minutes are 10 hours, and at 900,000 an hour that makes the 9,000,000
            // the window shows first; 2024-09-22 is 1403/07/01.
            var fish = new Fish(Context)
            {
                St = 1, KarkerdPrice = 150_000_000m, EzafeMin1 = 600, EzafePrice1 = 900_000m, CountDaysOfMonth = 30,
                DateStartM = new DateTime(2024, 9, 22), DateEndM = new DateTime(2024, 10, 21)
            };
            using var frm = new FrmFishHoghogh(Context, fish, SystemFonts.DefaultFont, false);
            frm.Show();
            // Lets the window's load work run before its boxes are read.
            Application.DoEvents();
            Assert.Equal("150000000", Find(frm, "TXTKarkerdSum").Text);
            Assert.Equal("9000000", Find(frm, "TXTEzafeSum1").Text);
            Assert.Equal("1403/07/01", Find(frm, "LblfromDate").Text);

            ((NumericUpDown)Find(frm, "NUHEzafe1")).Value = 20; // 20 hours at 900,000 an hour
            // The new sum may show only after later messages, so messages are pumped for up to 30
            // seconds until the box reads 18,000,000.
            var until = DateTime.Now.AddSeconds(30);
            while (Find(frm, "TXTEzafeSum1").Text != "18000000" && DateTime.Now < until)
                Application.DoEvents();
            // The 20 hours are stored back on the slip as 1200 minutes.
            Assert.Equal(1200, fish.EzafeMin1);
            Assert.Equal("18000000", Find(frm, "TXTEzafeSum1").Text);
            frm.Close();
        }

        /// <summary>
        /// Per the cases, 8:5 and 805 both read as 08:05, 17 as 17:00 and 1730 as 17:30, while
        /// 24:00, 8:75, letters and an empty string give null.
        /// </summary>
        [Theory]
        [InlineData("8:5", "08:05")]
        [InlineData("805", "08:05")]
        [InlineData("17", "17:00")]
        [InlineData("1730", "17:30")]
        [InlineData("24:00", null)]
        [InlineData("8:75", null)]
        [InlineData("abc", null)]
        [InlineData("", null)]
        public void TypedCellTimeReadsAsHoursAndMinutes(string typed, string expected) =>
            Assert.Equal(expected, FormCustom.Utilities.GetTimeFormat(typed));
    }
}
