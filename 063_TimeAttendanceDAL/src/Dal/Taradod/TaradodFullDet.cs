/*
 * Turns a day's vacation and mission logs into timed intervals inside the employee's shift and
 * rebuilds the day's log list around them. After CalcEnteghaliTaradodsAsync has run, each log in
 * TaradodsCurrentDay is handled by its index parity. Even positions open an interval that runs to
 * the next log or to the shift end. Odd positions close an interval that starts at the shift's
 * Vorod. Where the shift keeps lunch out of vacation time, intervals are split around the lunch
 * window, the total goes into the log's Duration and is saved, and GetTaradodsVacationOrMissionNew
 * supplies the extra records. The rebuilt list then replaces TaradodsCurrentDay, and couple flags
 * are reset and recomputed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Dal.DALNENORShift;

namespace TimeAttendanceDAL.Dal.Taradod
{
    public partial class TaradodFullDet
    {
        /// <summary>
        /// The list's order decides the branch each log takes, because an even index opens a pair
        /// and an odd index closes one. A cancellation check returns quietly rather than throwing.
        /// Saves already awaited are not undone here, and TaradodsCurrentDay is replaced only after
        /// the loop finishes.
        /// </summary>
        private async Task CalcTaradodAsyncNew(CancellationToken token)
        {
            try
            {
                // Goes up once per opening log and once per generated interval.
                int count = 0;
                // Carries over between iterations. When Contract is null it is never assigned, so
                // it stays null and no vacation or mission interval is built for the day.
                ShiftDetView shift = null;
                // These four keep the previous shift's values when a log has no shift, but they
                // are only read in branches that already require a non-null shift.
                DateTime khoroj = new DateTime();
                DateTime vorod = new DateTime();
                DateTime lunchStart = new DateTime();
                DateTime lunchEnd = new DateTime();
                // Becomes true as soon as any log's time resolves to a shift and is never cleared.
                // It is combined with the last shift's coding after the loop.
                bool isCrossDay = false;
                // Awaited first so that the loop reads whatever this call leaves in
                // TaradodsCurrentDay.
                await CalcEnteghaliTaradodsAsync(token);
                // Holds the original logs plus the generated interval records. The odd branch adds
                // its segments before the log, and the even branch saves and adds the log before
                // its segments.
                var newTaradods = new List<LogOnPersonel>();
                for (int i = 0; i < TaradodsCurrentDay.Count; i++)
                {
                    if (token.IsCancellationRequested) return;
                    // Null at the first index. The odd branch only runs with i at 1 or more, so
                    // there it is never null.
                    var before = i > 0 ? TaradodsCurrentDay[i - 1] : null;
                    LogOnPersonel current = TaradodsCurrentDay[i];
                    // Null at the last index. Each branch that reads it checks for null first or
                    // sits behind a check that has already ruled null out.
                    var after = i + 1 != TaradodsCurrentDay.Count ? TaradodsCurrentDay[i + 1] : null;

                    // Kept so that a closing log without its own shift can fall back to the
                    // opening log's shift.
                    var shiftOldHarkat = shift;

                    if (Contract != null)
                    {
                        shift = await Shifts.GetShiftAsync(ShiftDetViews, current.DateTimeLogM, token);
                    }

                    if (shift != null)
                        isCrossDay = true;

                    // Applies only to closing (odd) logs. An exit whose time resolves to no shift
                    // inherits the previous log's shift, so the pair is measured against one
                    // coding.
                    if (shift == null && shiftOldHarkat != null && i % 2 != 0)
                    {
                        shift = shiftOldHarkat;
                    }

                    ShiftCodeing shiftCoding = null;
                    if (shift != null)
                    {
                        shiftCoding = shift.ClsShiftCoding;
                        khoroj = shiftCoding.Khoroj;
                        vorod = shiftCoding.Vorod;
                        // The lunch window sits on the current log's calendar date, StartLunchTime
                        // minutes after midnight, for LunchTime minutes. For example, 720 and 30
                        // give 12:00 to 12:30.
                        lunchStart = current.DateTimeLogM.Date.AddMinutes(shiftCoding.StartLunchTime);
                        lunchEnd = current.DateTimeLogM.Date.AddMinutes(shiftCoding.StartLunchTime + shiftCoding.LunchTime);
                    }

                    if (i % 2 != 0) // Odd
                    {
                        if (token.IsCancellationRequested) return;
                        // A closing log counts as the end of a vacation or mission interval only
                        // if it is typed that way and falls after the shift's Vorod.
                        var asIsCoupleOdd =
                            shift != null && (current.TypeTaradodVacationOrMission ==
                                              TypeTaradodEnumType.Mission ||
                                              current.TypeTaradodVacationOrMission ==
                                              TypeTaradodEnumType.Vacation) &&
                                              current.DateTimeLogM > shiftCoding.Vorod;

                        if (asIsCoupleOdd)
                        {
                            // Shifts are compared by reference. The interval is measured from
                            // Vorod only when the opening log belongs to a different shift object
                            // or lies before Vorod. Otherwise the pair sits inside one shift and
                            // the log passes through unchanged.
                            var isOtherShift = i == 0 || !ReferenceEquals(shift, await Shifts.GetShiftAsync(ShiftDetViews, before.DateTimeLogM, token));
                            asIsCoupleOdd = isOtherShift || before.DateTimeLogM < shiftCoding.Vorod;
                        }

                        if (asIsCoupleOdd)
                        {
                            // Lunch is cut out only when CalcVacationInLunch is false and the
                            // lunch length is positive. Trace: Vorod 08:00, lunch 12:00 to 12:30,
                            // exit at 14:00. This reaches the last branch, which makes segments
                            // 08:00 to 12:00 and 12:30 to 14:00, and Duration is the sum of both.
                            if (shiftCoding.CalcVacationInLunch == false && shiftCoding.LunchTime > 0)
                            {
                                if (current.DateTimeLogM < lunchStart)
                                {
                                    newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, vorod, current.DateTimeLogM));
                                    count++;
                                    current.Duration = GetDuration(vorod, current.DateTimeLogM);
                                    // The log is added here only when SaveAsync returns a positive
                                    // value. A failed save still gets the log into the list
                                    // through the check at the bottom of the loop.
                                    if (await current.SaveAsync("TaradodFullDet.calcTaradodAsync1", token) > 0)
                                        newTaradods.Add(current);
                                }
                                else if (current.DateTimeLogM < lunchEnd)
                                {
                                    // The exit falls inside lunch, so the interval stops at
                                    // lunchStart and the lunch minutes are dropped.
                                    newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, vorod, lunchStart));
                                    count++;
                                    current.Duration = GetDuration(vorod, lunchStart);
                                    if (await current.SaveAsync("TaradodFullDet.calcTaradodAsync2", token) > 0)
                                        newTaradods.Add(current);
                                }
                                else
                                {
                                    newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, vorod, lunchStart));
                                    count++;
                                    newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, lunchEnd, current.DateTimeLogM));
                                    count++;
                                    current.Duration = GetDuration(vorod, lunchStart);
                                    current.Duration += GetDuration(lunchEnd, current.DateTimeLogM);
                                    if (await current.SaveAsync("TaradodFullDet.calcTaradodAsync3", token) > 0)
                                        newTaradods.Add(current);
                                }
                            }
                            else
                            {
                                // Lunch counts as vacation here, or the shift has no lunch, so one
                                // interval runs from Vorod to the exit.
                                newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, vorod, current.DateTimeLogM));
                                count++;
                                current.Duration = GetDuration(vorod, current.DateTimeLogM);
                                if (await current.SaveAsync("TaradodFullDet.calcTaradodAsync4", token) > 0)
                                    newTaradods.Add(current);
                            }
                        }
                        else
                        {
                            // Any other closing log is kept as it is, with no duration computed.
                            newTaradods.Add(current);
                        }
                    }
                    else // Even
                    {
                        if (token.IsCancellationRequested) return;
                        // Counted for every opening log, whether or not an interval follows.
                        count++;
                        var isV = shift != null && (current.TypeTaradodVacationOrMission ==
                                                    TypeTaradodEnumType.Mission ||
                                                    current.TypeTaradodVacationOrMission ==
                                                    TypeTaradodEnumType.Vacation);
                        if (isV)
                        {
                            // For Harkat shifts the end is relative to the day's first log: the
                            // time-of-day part of Khoroj is added to it. Trace: first log 07:30
                            // and Khoroj at 08:00 give harkatKhoroj 15:30. An opening log at or
                            // after that point gets no interval.
                            if (shiftCoding.TypeShift == TypeShiftEnumType.Harkat)
                            {
                                var harkatKhoroj = TaradodsCurrentDay[0].DateTimeLogM.AddMinutes(shiftCoding.Khoroj.TimeOfDay.TotalMinutes);
                                if (current.DateTimeLogM < harkatKhoroj)
                                {
                                    // The interval ends at the next log if it comes before
                                    // harkatKhoroj, and is capped at harkatKhoroj otherwise.
                                    if (after != null && after.DateTimeLogM < harkatKhoroj)
                                    {
                                        current.Duration = GetDuration(current.DateTimeLogM, after.DateTimeLogM);
                                        if (await current.SaveAsync("TaradodFullDet.calcTaradodAsync5", token) > 0)
                                            newTaradods.Add(current);
                                        newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, current.DateTimeLogM, after.DateTimeLogM));
                                    }
                                    else
                                    {
                                        current.Duration = GetDuration(current.DateTimeLogM, harkatKhoroj);
                                        if (await current.SaveAsync("TaradodFullDet.calcTaradodAsync6", token) > 0)
                                            newTaradods.Add(current);
                                        newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, current.DateTimeLogM, harkatKhoroj));
                                    }

                                    count++;
                                }
                            }
                            else if (current.DateTimeLogM >= shiftCoding.Vorod
                                     && current.DateTimeLogM < shiftCoding.Khoroj)
                            {
                                // Non-Harkat opening logs are handled only inside the range from
                                // Vorod up to, but not including, Khoroj. This first case covers a
                                // last log, or a next log at or after the shift end, so the
                                // interval runs to khoroj. The branches after it therefore always
                                // have a non-null next log earlier than khoroj.
                                if (after == null || after.DateTimeLogM >= khoroj) // Catch Farja,After next day
                                {
                                    if (shiftCoding.CalcVacationInLunch == false && shiftCoding.LunchTime > 0)
                                    {
                                        // Trace: lunch 12:00 to 12:30, khoroj 16:00, log at 10:00.
                                        // This gives 10:00 to 12:00 plus 12:30 to 16:00. A log
                                        // inside lunch starts at lunchEnd instead.
                                        if (current.DateTimeLogM < lunchStart)
                                        {
                                            current.Duration = GetDuration(current.DateTimeLogM, lunchStart);
                                            current.Duration += GetDuration(lunchEnd, khoroj);
                                            if (await current.SaveAsync("TaradodFullDet.calcTaradodAsync7", token) > 0)
                                                newTaradods.Add(current);
                                            newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, current.DateTimeLogM, lunchStart));
                                            count++;
                                            newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, lunchEnd, khoroj));
                                            count++;
                                        }
                                        else if (current.DateTimeLogM < lunchEnd)
                                        {
                                            current.Duration = GetDuration(lunchEnd, khoroj);
                                            if (await current.SaveAsync("TaradodFullDet.calcTaradodAsync8", token) > 0)
                                                newTaradods.Add(current);
                                            newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, lunchEnd, khoroj));
                                            count++;
                                        }
                                        else
                                        {
                                            current.Duration = GetDuration(current.DateTimeLogM, khoroj);
                                            if (await current.SaveAsync("TaradodFullDet.calcTaradodAsync9", token) > 0)
                                                newTaradods.Add(current);
                                            newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, current.DateTimeLogM, khoroj));
                                            count++;
                                        }
                                    }
                                    else
                                    {
                                        // With no lunch split, one interval runs from the log to
                                        // the shift end.
                                        current.Duration = GetDuration(current.DateTimeLogM, khoroj);
                                        if (await current.SaveAsync("TaradodFullDet.calcTaradodAsync10", token) > 0)
                                            newTaradods.Add(current);
                                        newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, current.DateTimeLogM, khoroj));

                                        // A shift ending at 23:59:59 runs to the end of the day.
                                        // The next day's first log inherits this log's vacation or
                                        // mission type when it comes before that day's first shift
                                        // KhorojEnd. This happens only in this no-split branch.
                                        if (khoroj.TimeOfDay == new TimeSpan(23, 59, 59))
                                        {
                                            if (TaradodsNextDay?.Any() == true)
                                            {
                                                var firstOut = TaradodsNextDay[0];
                                                var shiftDetViewsNextDay = await GetShiftDetViewsNextDayAsync(token);
                                                if (shiftDetViewsNextDay?.Any() == true)
                                                    if (firstOut.DateTimeLogM < shiftDetViewsNextDay[0].ClsShiftCoding.KhorojEnd)
                                                        firstOut.TypeTaradodVacationOrMission = current.TypeTaradodVacationOrMission;
                                            }
                                        }

                                        count++;
                                    }
                                }
                                else if (after.DateTimeLogM > lunchEnd)
                                {
                                    // The next log comes after lunchEnd, so the same lunch split
                                    // applies, but the interval ends at the next log instead of
                                    // khoroj.
                                    if (shiftCoding.CalcVacationInLunch == false && shiftCoding.LunchTime > 0)
                                    {
                                        if (current.DateTimeLogM < lunchStart) // MysteryLunch
                                        {
                                            // Trace: log 10:00, next log 14:00, lunch 12:00 to
                                            // 12:30. This gives 10:00 to 12:00 plus 12:30 to
                                            // 14:00.
                                            current.Duration = GetDuration(current.DateTimeLogM, lunchStart);
                                            current.Duration += GetDuration(lunchEnd, after.DateTimeLogM);
                                            if (await current.SaveAsync("TaradodFullDet.calcTaradodAsync11", token) > 0)
                                                newTaradods.Add(current);
                                            newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, current.DateTimeLogM, lunchStart));
                                            count++;
                                            newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, lunchEnd, after.DateTimeLogM));
                                            count++;
                                        }
                                        else if (current.DateTimeLogM < lunchEnd)
                                        {
                                            current.Duration = GetDuration(lunchEnd, after.DateTimeLogM);
                                            if (await current.SaveAsync("TaradodFullDet.calcTaradodAsync12", token) > 0)
                                                newTaradods.Add(current);
                                            newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, lunchEnd, after.DateTimeLogM));
                                            count++;
                                        }
                                        else
                                        {
                                            current.Duration = GetDuration(current.DateTimeLogM, after.DateTimeLogM);
                                            if (await current.SaveAsync("TaradodFullDet.calcTaradodAsync13", token) > 0)
                                                newTaradods.Add(current);
                                            newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, current.DateTimeLogM, after.DateTimeLogM));
                                            count++;
                                        }
                                    }
                                    else
                                    {
                                        current.Duration = GetDuration(current.DateTimeLogM, after.DateTimeLogM);
                                        if (await current.SaveAsync("TaradodFullDet.calcTaradodAsync14", token) > 0)
                                            newTaradods.Add(current);
                                        newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, current.DateTimeLogM, after.DateTimeLogM));
                                        count++;
                                    }
                                }
                                else if (after.DateTimeLogM > lunchStart
                                         && after.DateTimeLogM <= lunchEnd)
                                {
                                    // The next log lands inside lunch. With lunch excluded, only
                                    // the part before lunchStart counts. A log already inside
                                    // lunch gets no interval and reaches the list only through the
                                    // bottom check.
                                    if (shiftCoding.CalcVacationInLunch == false && shiftCoding.LunchTime > 0)
                                    {
                                        if (current.DateTimeLogM < lunchStart)
                                        {
                                            current.Duration = GetDuration(current.DateTimeLogM, lunchStart);
                                            if (await current.SaveAsync("TaradodFullDet.calcTaradodAsync15", token) > 0)
                                                newTaradods.Add(current);
                                            newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, current.DateTimeLogM, lunchStart));
                                            count++;
                                        }
                                    }
                                    else
                                    {
                                        // Lunch counts as vacation or no lunch is set, so the
                                        // whole gap to the next log is used.
                                        current.Duration = GetDuration(current.DateTimeLogM, after.DateTimeLogM);
                                        if (await current.SaveAsync("TaradodFullDet.calcTaradodAsync16", token) > 0)
                                            newTaradods.Add(current);
                                        newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, current.DateTimeLogM, after.DateTimeLogM));
                                        count++;
                                    }
                                }
                                else if (after.DateTimeLogM <= lunchStart)
                                {
                                    // The next log is at or before lunchStart, so the interval
                                    // lies wholly before lunch and needs no split.
                                    current.Duration = GetDuration(current.DateTimeLogM, after.DateTimeLogM);
                                    if (await current.SaveAsync("TaradodFullDet.calcTaradodAsync17", token) > 0)
                                        newTaradods.Add(current);
                                    newTaradods.AddRange(GetTaradodsVacationOrMissionNew(current, current.DateTimeLogM, after.DateTimeLogM));
                                    count++;
                                }
                            }
                        }
                        else
                        {
                            newTaradods.Add(current);
                        }
                    }

                    // Makes sure each log reaches the rebuilt list even when its save failed or no
                    // branch added it. The check keeps a log already added from appearing twice.
                    if (!newTaradods.Contains(current))
                        newTaradods.Add(current);
                }

                // Generated records now sit between the original logs, so index positions no
                // longer match the list read at the start of the loop.
                TaradodsCurrentDay = newTaradods;
                if (token.IsCancellationRequested) return;

                // Runs on the rebuilt list before the couple types are recomputed.
                ResetCoupleTaradodCurrentDay();
                if (token.IsCancellationRequested) return;

                var sw = System.Diagnostics.Stopwatch.StartNew();
                ShiftCodeing vorodKhorojCoding = null;
                // After the loop, shift is the last log's own or inherited shift. The flag is true
                // only when some log resolved to a shift and this coding's Vorod differs from its
                // Khoroj.
                if (shift != null)
                {
                    vorodKhorojCoding = shift.ClsShiftCoding;
                    await UpdateCoupleTypesAsync((isCrossDay && vorodKhorojCoding.Vorod != vorodKhorojCoding.Khoroj),
                        token);
                }
                else
                    await UpdateCoupleTypesAsync(false, token);

                // The elapsed milliseconds cover the couple reset and update.
                var durationCouples = sw.ElapsedMilliseconds;
            }
            catch (OperationCanceledException)
            {
                // Cancellation propagates without being logged.
                throw;
            }
            catch (Exception ex)
            {
                // Other failures are logged with DayofShMonth as context and then rethrown
                // unchanged.
                WebErrorLog.ErrorLogInstance.StartLog(ex, "Day : " + DayofShMonth);
                throw;
            }
        }
    }
}
