/*
 * Builds single attendance days through TaradodFullDet.GetAsyncNew from a dictionary of punches
 * keyed by date and a list of shift views, then reads back each day's pairs, its worked, overtime
 * and shortfall minutes and its status. It also tests the month object TaradodFull, which sums a
 * list of such days. DayAsync is the only path into a day and hands over an empty leave list, an
 * empty device list and a fixed person and contract, so each test varies only the punches, the
 * shifts and the boolean flag. Month tests add finished days to ListTaradodDets first and then ask
 * for sums.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Attendance;
using PacketParser.Attendance;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Settings;
using Xunit;

namespace TimeAttendanceDAL.Tests
{
    /// <summary>
    /// The attendance day and month (TaradodFullDet, TaradodFull): a day's punches paired into entries and
    /// exits and measured against its shift, as the month builds each day from what it loaded.
    /// </summary>
    public class TaradodTests
    {
        /// <summary>
        /// Context key passed to every entity, helper and mapper in these tests.
        /// </summary>
        private const string Ctx = "taradod-tests";
        /// <summary>
        /// The Tuesday that every day-level test is built on; Wednesday and Thursday are offsets
        /// from it, and Friday is built on its own.
        /// </summary>
        private static readonly DateTime Tuesday = new DateTime(2026, 12, 15);

        /// <summary>
        /// Shift view for one day from fromHour to toHour in whole hours, with minutes left at 0
        /// unless set later. TajilV 60 opens the entry window an hour before the start, and TakhirV
        /// 10 is the lateness the entry allows. TakhirKh 60 keeps the exit window open an hour
        /// after the end, and the lunch runs from minute 720 (12:00) for 30 minutes.
        /// </summary>
        private static ShiftDetView Shift(DateTime day, int fromHour, int toHour) => new ShiftDetView(Ctx)
        {
            ClsShiftCoding = new ShiftCodeing
            {
                CurrDate = day, H1 = (short)fromHour, H2 = (short)toHour, TypeShift = TypeShiftEnumType.Normal,
                TakhirV = 10, TajilV = 60, TakhirKh = 60, StartLunchTime = 720, LunchTime = 30
            }
        };

        /// <summary>
        /// A punch for person number 7 at the given time of day; no device or direction is set, so
        /// the day pairs punches by time alone.
        /// </summary>
        private static LogOnPersonel Punch(DateTime day, int hour, int minute) =>
            new LogOnPersonel(Ctx, day.AddHours(hour).AddMinutes(minute)) { PersonId = 0, PersonNo = 7 };

        /// <summary>One day as the month builds it (TaradodFullDet.GetAsyncNew) from the month's punches by day.</summary>
        private static Task<TaradodFullDetView> DayAsync(DateTime day, Dictionary<DateTime, List<LogOnPersonel>> punches,
            List<ShiftDetView> shifts, GharardadNew contract = null, bool check = false) =>
            TaradodFullDet.GetAsyncNew(Ctx, new TimeAttendanceSettings(), day, check, new List<AttPersonLeaveBusiness>(),
                new Person(Ctx) { Name = "Ali", Family = "Test" }, contract ?? new GharardadNew { ID = 1, ShiftId = 1 }, null, null, null,
                new List<DeviceInfo>(), punches, null, shifts, CancellationToken.None);

        [Fact]
        public async Task ADaysPunchesArePairedInTimeOrderAndMeasuredAgainstItsShift()
        {
            // Out of order as read: 07:50 in, 12:00 out, 12:40 in, 16:30 out against a 08:00-17:00 shift with a
            // 12:00-12:30 lunch.
            var punches = new Dictionary<DateTime, List<LogOnPersonel>>
            {
                [Tuesday] = new List<LogOnPersonel> { Punch(Tuesday, 12, 40), Punch(Tuesday, 7, 50), Punch(Tuesday, 16, 30), Punch(Tuesday, 12, 0) }
            };

            // Sorting gives 07:50, 12:00, 12:40 and 16:30, and consecutive punches become
            // entry/exit pairs.
            var day = await DayAsync(Tuesday, punches, new List<ShiftDetView> { Shift(Tuesday, 8, 17) });

            var pairs = day.CoupleTaradodCurrentDay;
            // The pair array has CouplesShown slots. Slots past the real pairs hold empty
            // 00:00-00:00 pairs, which CoupleTaradodReadOnly leaves out, so its count is 2.
            Assert.Equal(TaradodFullDet.CouplesShown, pairs.Length);
            Assert.Equal(new[] { "07:50-12:00", "12:40-16:30", "00:00-00:00" },
                pairs.Take(3).Select(p => p.VTime + "-" + p.KTime).ToArray());
            Assert.Equal(2, day.CoupleTaradodReadOnly.Count());
            // The day's list in the month's dictionary is the one the day worked on, in time order.
            Assert.Same(day.TaradodsCurrentDay, punches[Tuesday]);

            // Worked minutes are the raw pair lengths, not clipped to the shift: 07:50-12:00 is
            // 250 and 12:40-16:30 is 230, so 480 includes the ten minutes before 08:00.
            Assert.Equal(480, await day.GetKarkardAsync());
            // Ten minutes before the shift's entry.
            Assert.Equal(10, await day.GetEzafeKarAsync());
            // 30 minutes early at the exit, and the 40-minute gap at noon less the 30 minutes of lunch.
            Assert.Equal(40, await day.GetKasrKarAsync());
            // The shortfall split is 0 at the start because 07:50 is before 08:00, 10 in the
            // middle (a 40-minute gap less 30 of lunch) and 30 at the end (16:30 against 17:00),
            // which adds up to the 40 above.
            Assert.Equal((0, 10, 30), (day.KasreKarBeginShift, day.KasreKarMidShift, day.KasreKarEndShift));
            Assert.Equal(StatuseTaradodEnumType.VOKHKamel, await day.GetStatuseTaradodAsync());
            // Hozor is the 480 worked minutes written as hours and minutes, not the entry time.
            Assert.Equal("08:00", day.Hozor);
        }

        [Fact]
        public async Task ADayGoesToTheWebClientWithItsPairsTimesAndStatus()
        {
            var punches = new Dictionary<DateTime, List<LogOnPersonel>>
            {
                [Tuesday] = new List<LogOnPersonel> { Punch(Tuesday, 8, 20), Punch(Tuesday, 17, 0) }
            };
            // One pair from 08:20 to 17:00 gives 520 minutes worked against the 08:00-17:00 shift.
            var day = await DayAsync(Tuesday, punches, new List<ShiftDetView> { Shift(Tuesday, 8, 17) });

            // The mapper carries the day's computed values into the web client's object; HozorTime
            // is the 520 minutes written as 08:40.
            var web = await TimeAttendanceDAL.Mapper.TaraododFullDetMapper.Instance.MapAsync(Ctx, day);

            Assert.Single(web.CoupleTaradods);
            Assert.Equal("08:00-17:00", web.ShiftTime);
            Assert.Equal("08:40", web.HozorTime);
            // Twenty minutes late, past the ten minutes the shift allows.
            Assert.Equal(20, web.KasrKar);
            // All 20 minutes count, not just the 10 past the allowance, and all of them fall at
            // the start of the shift.
            Assert.Equal(20, web.KasreKarBeginShift);
            Assert.Equal(StatuseTaradodEnumType.VOKHKamel, web.StatuseTaradod);
        }

        [Fact]
        public async Task TheFullReportsSummaryAddsTheDaysUpAndTellsItsWorkdays()
        {
            // The person's full attendance report (FrmRptTaradodFull) works the month's sums out again and shows them
            // as time; its grid greys the days that are not working days (Saturday to Wednesday work).
            var punches = new Dictionary<DateTime, List<LogOnPersonel>>
            {
                [Tuesday] = new List<LogOnPersonel> { Punch(Tuesday, 7, 50), Punch(Tuesday, 12, 0), Punch(Tuesday, 12, 40), Punch(Tuesday, 16, 30) }
            };
            // Same punches as the pairing test, given already in order, so the day holds 480
            // worked, 10 overtime and 40 shortfall minutes.
            var day = await DayAsync(Tuesday, punches, new List<ShiftDetView> { Shift(Tuesday, 8, 17) });
            var month = new TaradodFull { ClsPerson = new Person(Ctx) { CodeTafsil = 1234 } };
            month.ListTaradodDets.Add(day);

            await month.CalcSummeryTaradodFullDataAsync();

            // With one day in the list, the month's sums equal that day's 480, 10 and 40.
            // SumKarkerdTime is the same 480 run through PacketParser.Time.IntToTime, and
            // CodeTafsil is read through from the person set above.
            Assert.Equal((480, 10, 40), (month.SumKarkerd, month.SumEzafekar, month.SumKasrkar));
            Assert.Equal(PacketParser.Time.IntToTime(480), month.SumKarkerdTime);
            Assert.Equal(1234, month.CodeTafsil);
            Assert.Equal(TimeSpan.FromMinutes(10), day.EzafeKar);
            // IsWorkday is asked of a day but answers about the week: Wednesday falls in the
            // Saturday-to-Wednesday working week and Monday does not.
            Assert.True(day.IsWorkday(EnWorkdayEnumType.Wednesday));
            Assert.False(day.IsWorkday(EnWorkdayEnumType.Monday));
        }

        [Fact]
        public async Task AnEntryWithoutAnExitLeavesTheDayIncompleteAndIsMarked()
        {
            var punches = new Dictionary<DateTime, List<LogOnPersonel>>
            {
                [Tuesday] = new List<LogOnPersonel> { Punch(Tuesday, 8, 0), Punch(Tuesday, 12, 0), Punch(Tuesday, 13, 0) }
            };

            // Punches at 08:00, 12:00 and 13:00 give a closed 08:00-12:00 pair and a 13:00 entry
            // with no exit.
            var day = await DayAsync(Tuesday, punches, new List<ShiftDetView> { Shift(Tuesday, 8, 17) }, check: true);

            // Only the closed pair counts, giving 240 minutes; the open entry adds nothing.
            Assert.Equal(240, await day.GetKarkardAsync());
            Assert.Equal(StatuseTaradodEnumType.VOKHNaghes, await day.GetStatuseTaradodAsync());
            // The marking sits on the open pair's exit colour. The closed first pair keeps
            // Color.Empty, while the second turns red and lists VOKHNaghes among its statuses.
            Assert.Equal(Color.Empty, day.CoupleTaradodCurrentDay[0].ColorKh);
            Assert.Equal(Color.Red, day.CoupleTaradodCurrentDay[1].ColorKh);
            Assert.Contains(StatuseTaradodEnumType.VOKHNaghes, day.CoupleTaradodCurrentDay[1].StatuseTaradodLst);
        }

        [Fact]
        public async Task APairLeftOpenAtTheEndOfAnOvernightShiftIsCarriedToTheNextDayThroughTheSave()
        {
            // Today's part of a 22:00-06:00 shift ends at 23:59:59 (ShiftDetView cuts it so); the 22:05 entry has no
            // exit today, so the day closes it at 23:59:59 and opens tomorrow at 00:00 by saving both punches, which
            // reaches SQL Server (not here) and fails the day.
            var night = Shift(Tuesday, 22, 23);
            // Hour 23 with minute and second 59 makes the shift end at 23:59:59, the cut-off the
            // overnight case is built around.
            night.ClsShiftCoding.M2 = 59;
            night.ClsShiftCoding.S2 = 59;
            var punches = new Dictionary<DateTime, List<LogOnPersonel>> { [Tuesday] = new List<LogOnPersonel> { Punch(Tuesday, 22, 5) } };

            // The exception comes out of DayAsync itself, so no day object is returned for this
            // date.
            await Assert.ThrowsAsync<ArgumentException>(() => DayAsync(Tuesday, punches, new List<ShiftDetView> { night }));
        }

        [Fact]
        public async Task ADayWithoutPunchesIsAbsenceOnAShiftAndRestOnAFridayWithoutOne()
        {
            var none = new Dictionary<DateTime, List<LogOnPersonel>>();
            var friday = new DateTime(2026, 12, 18);

            // Neither date has an entry in the punches dictionary; Tuesday has a shift and Friday
            // has none.
            var absent = await DayAsync(Tuesday, none, new List<ShiftDetView> { Shift(Tuesday, 8, 17) });
            var rest = await DayAsync(friday, none, new List<ShiftDetView>());

            Assert.Equal(StatuseTaradodEnumType.Gheybat, await absent.GetStatuseTaradodAsync());
            // A whole shift missed is shortfall only where the status is not absence itself.
            Assert.Equal(0, await absent.GetKasrKarAsync());
            // Friday with no shift and no punches is rest (Jomee), not absence.
            Assert.Equal(StatuseTaradodEnumType.Jomee, await rest.GetStatuseTaradodAsync());
        }

        [Fact]
        public async Task WorkOnADayWithoutAShiftIsAllOvertime()
        {
            var punches = new Dictionary<DateTime, List<LogOnPersonel>>
            {
                [Tuesday] = new List<LogOnPersonel> { Punch(Tuesday, 9, 0), Punch(Tuesday, 11, 30) }
            };

            // With an empty shift list, no shift can match either punch.
            var day = await DayAsync(Tuesday, punches, new List<ShiftDetView>());

            // 09:00-11:30 is 150 minutes, all of it overtime, and the day's status is Tatil rather
            // than absence.
            Assert.Equal(150, await day.GetEzafeKarAsync());
            Assert.Equal(StatuseTaradodEnumType.Tatil, await day.GetStatuseTaradodAsync());
        }

        [Fact]
        public async Task AMonthsSumsAddUpItsDays()
        {
            var wednesday = Tuesday.AddDays(1);
            var thursday = Tuesday.AddDays(2);
            var punches = new Dictionary<DateTime, List<LogOnPersonel>>
            {
                [Tuesday] = new List<LogOnPersonel> { Punch(Tuesday, 7, 50), Punch(Tuesday, 17, 0) },
                [thursday] = new List<LogOnPersonel> { Punch(thursday, 8, 30), Punch(thursday, 16, 0) },
            };
            // The month starts empty, and days are added one by one from DayAsync before any sums
            // are asked for.
            var month = new TaradodFull { ContextGuid = Ctx };
            foreach (var date in new[] { Tuesday, wednesday, thursday })
                month.ListTaradodDets.Add(await DayAsync(date, punches, new List<ShiftDetView> { Shift(date, 8, 17) }));

            await month.FillTaradodFullPropertysAsync();

            // Three shift days of 540 minutes each (08:00-17:00, lunch not taken off) make up
            // Sumshift.
            Assert.Equal(3, month.Countshift);
            Assert.Equal(3 * 540, month.Sumshift);
            Assert.Equal(2, month.CountKarkerd);
            // Tuesday 07:50-17:00 is 550 and Thursday 08:30-16:00 is 450. Wednesday has no
            // punches, so CountKarkerd counts only two days.
            Assert.Equal(550 + 450, month.SumKarkerd);
            // The overtime is only Tuesday's ten minutes before 08:00; its 17:00 exit adds none.
            Assert.Equal(10, month.SumEzafekar);
            // Thursday: 30 minutes late and 60 minutes early.
            Assert.Equal(90, month.SumKasrkar);
            // The one absence is Wednesday, the day with a shift and no punches.
            Assert.Equal(1, month.CountGheybat);
        }

        [Fact]
        public async Task TheDaysOfChosenStatusesKeepTheirOwnSumsAndTheSumsReportTheirProgressAndEnd()
        {
            var wednesday = Tuesday.AddDays(1);
            var thursday = Tuesday.AddDays(2);
            var punches = new Dictionary<DateTime, List<LogOnPersonel>>
            {
                [Tuesday] = new List<LogOnPersonel> { Punch(Tuesday, 7, 50), Punch(Tuesday, 17, 0) },
                [thursday] = new List<LogOnPersonel> { Punch(thursday, 8, 30), Punch(thursday, 16, 0) },
            };
            var days = new TaradodFull { ContextGuid = Ctx };
            foreach (var date in new[] { Tuesday, wednesday, thursday })
                days.ListTaradodDets.Add(await DayAsync(date, punches, new List<ShiftDetView> { Shift(date, 8, 17) }));
            var progress = new List<(int, int)>();
            var ended = 0;
            // OnProcced is raised once per day with the current index and the total, and
            // OnSummeryUpdate once when the sums are done; both handlers return completed tasks.
            days.OnProcced += (_, e) => { progress.Add((e.Current, e.Total)); return Task.CompletedTask; };
            days.OnSummeryUpdate += (_, _) => { ended++; return Task.CompletedTask; };

            await days.CalcSummeryTaradodFullDataAsync();

            // Progress counts from 1 up to the number of days, in list order.
            Assert.Equal(new[] { (1, 3), (2, 3), (3, 3) }, progress);
            Assert.Equal(1, ended);
            // Thursday's late entry and early exit; Wednesday's missed duty (the shift less its lunch).
            Assert.Equal((30, 60), (days.SumKasrkarBegin, days.SumKasrkarEnd));
            // CountAll is the number of days, and only Thursday had a late entry.
            Assert.Equal((3, 1), (days.CountAll, days.CountDelayBeginShift));
            // The absence minutes are Wednesday's 540-minute shift less its 30-minute lunch.
            Assert.Equal(510, days.GheybatMin);

            // SetConditionAsync returns a month holding only the days whose status is in the list,
            // with sums for that subset. The absent Wednesday alone gives one absence and no
            // worked minutes.
            var absent = await days.SetConditionAsync(new List<StatuseTaradodEnumType> { StatuseTaradodEnumType.Gheybat });
            Assert.Equal(wednesday, absent.ListTaradodDets.Single().DateM);
            Assert.Equal((1, 0), (absent.CountGheybat, absent.SumKarkerd));
            // A null status list applies no filter and keeps all three days.
            Assert.Equal(3, (await days.SetConditionAsync(null)).ListTaradodDets.Count);
        }

        [Fact]
        public async Task APunchBelongsToTheShiftWhoseToleranceWindowHoldsIt()
        {
            var morning = Shift(Tuesday, 8, 12);
            var evening = Shift(Tuesday, 14, 20);
            // With TajilV 30, the evening's entry window opens at 13:30, while the morning's exit
            // window closes at 13:00 (12:00 plus TakhirKh 60).
            evening.ClsShiftCoding.TajilV = 30;
            var shifts = new List<ShiftDetView> { morning, evening };

            // 07:30 is inside the morning's entry window, which opens at 08:00 less TajilV 60.
            // GetShiftAsync is called both as a static method and as an extension on the list.
            Assert.Same(morning, await Shifts.GetShiftAsync(shifts, Tuesday.AddHours(7.5)));
            Assert.Same(evening, await shifts.GetShiftAsync(Tuesday.AddHours(13.5)));
            // 13:15 falls between the two windows, so no shift is returned.
            Assert.Null(await Shifts.GetShiftAsync(shifts, Tuesday.AddHours(13.25)));
        }

        [Fact]
        public async Task WithoutSqlServerTheMonthLogsTheErrorLeavesNoDaysAndStillReportsItsEnd()
        {
            // Completion source that the month sets when generation ends.
            var done = new TaskCompletionSource<bool>();
            var month = new TaradodFull { ContextGuid = Ctx };

            await month.GenerateAllTaradodAsync(Tuesday, Tuesday.AddDays(2), new Person(Ctx) { Id = 3 }, false,
                CancellationToken.None, done);

            // Although loading failed, the end is still signalled through the completion source
            // and the await above returned normally.
            Assert.True(done.Task.IsCompleted);
            Assert.Empty(month.ListTaradodDets);
            // DateMin takes the requested start date even though no days were built.
            Assert.Equal(Tuesday, month.DateMin);
        }

        [Fact]
        public async Task AContractLinesFormulaIsWorkedOutFromTheNamedValues()
        {
            // Named values that a formula refers to as [Name]: Base holds 10 and Cut holds 5.
            var formulas = new FormulaList { ContextGuid = Ctx };
            formulas.FormulaClasses.Add(new FormulaClass("Base", 0, "Base") { Value = 10 });
            formulas.FormulaClasses.Add(new FormulaClass("Cut", 0, "Cut") { Value = 5 });

            // Precedence and parentheses.
            Assert.Equal(45, await formulas.CalculateFormulaAsync(new FormulaClass("[Base]*(2+3)-[Cut]", 1, "Line"), CancellationToken.None));
            // A three-part formula picks its second part when the first is negative, else its third.
            Assert.Equal(10, await formulas.CalculateFormulaAsync(new FormulaClass("[Cut]-[Base];[Base];[Cut]", 1, "Line"), CancellationToken.None));
            // Here the first part, 10-5, is 5 and not negative, so the third part (Cut) gives 5.
            // The line above has 5-10 = -5 and so takes Base, 10, and the first formula works out
            // 10*5-5 = 45.
            Assert.Equal(5, await formulas.CalculateFormulaAsync(new FormulaClass("[Base]-[Cut];[Base];[Cut]", 1, "Line"), CancellationToken.None));
        }
    }
}
