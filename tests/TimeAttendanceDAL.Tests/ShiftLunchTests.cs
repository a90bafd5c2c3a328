/*
 * Checks how a shift's lunch window is measured against a day's punch pairs. GetLunchMinutes adds,
 * pair by pair, the minutes each pair's span shares with the window, and stops at the first empty
 * pair, while GetShiftLunchMinutes gives the window's own length.
 */
using System;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.View.Taradod;
using Xunit;

namespace TimeAttendanceDAL.Tests
{
    /// <summary>A day's punch pairs measured against the shift's lunch window.</summary>
    public class ShiftLunchTests
    {
        /// <summary>
        /// Builds a pair on the given day whose entry and exit are hour and minute offsets from
        /// that day's midnight, so an out hour of 24 or more puts the exit on the next day.
        /// </summary>
        private static CoupleTaradod Pair(DateTime day, int inHour, int inMinute, int outHour, int outMinute)
        {
            var pair = new CoupleTaradod("ctx") { DateM = day };
            pair.Vtaradod.DateTimeLogM = day.AddHours(inHour).AddMinutes(inMinute);
            pair.Ktaradod.DateTimeLogM = day.AddHours(outHour).AddMinutes(outMinute);
            return pair;
        }

        [Fact]
        public void ThePairsMinutesInTheLunchWindowAreAddedUntilAnEmptyPair()
        {
            var day = new DateTime(2026, 12, 15);
            // StartLunchTime is in minutes from midnight, so 720 with LunchTime 30 is a
            // 12:00-12:30 window.
            var shift = new ShiftDetView { ClsShiftCoding = new ShiftCodeing { StartLunchTime = 720, LunchTime = 30 } };
            var pairs = new[]
            {
                Pair(day, 8, 0, 12, 15),   // 15 minutes of 12:00-12:30
                Pair(day, 12, 20, 17, 0),  // 10 minutes
                Pair(day, 0, 0, 0, 0),     // an empty pair ends the day's pairs
                Pair(day, 12, 0, 12, 30),  // not reached
            };

            Assert.Equal(25, shift.GetLunchMinutes(pairs));
            Assert.Equal(30, shift.GetShiftLunchMinutes);
            Assert.Equal("12:20", pairs[1].VTime);
            Assert.False(pairs[1].IsEnteghaliTaradod);
            // 22:00 to 30:00 ends at 06:00 the next day, which sets IsEnteghaliTaradod, while
            // 12:20-17:00 on the same day does not.
            Assert.True(Pair(day, 22, 0, 30, 0).IsEnteghaliTaradod);
        }
    }
}
