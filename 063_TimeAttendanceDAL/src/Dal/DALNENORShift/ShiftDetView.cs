/*
 * Builds the shift schedule for one contract and day. Rows from stored procedures are mapped by
 * LoadData, then GetAsync and SetClsShiftCodingAsync attach the ShiftCodeing for that date and
 * blank its times when the calendar marks a holiday the shift does not work.
 * GetShiftDetViewListAsync reads both the requested day and the day before, then splits any shift
 * crossing midnight so each day holds only its own portion. Database reads share one static
 * semaphore that allows at most ten at a time across all instances and contexts.
 * ConvertToShiftDetViewAsync gives a programmable shift the same shape, and the instance methods
 * answer work-day, lunch and source-date questions against the attached coding.
 */
using PacketParser;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using System.Threading;
using System.Net.Configuration;
using Serilog;
using TimeAttendanceDAL.View.Taradod;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Taradod;

namespace TimeAttendanceDAL.Dal.DALNENORShift
{
    public class ShiftDetView
    {

        /// <summary>
        /// Shared by every instance and context. GetShiftDetViewOfDateAsync and
        /// GetAllShiftDetViewOfDateAsync each hold one permit for their whole read, including the
        /// per-row coding lookups.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(10, 10); // max 10 concurrent ops

        public string ContextGuid { get; set; }
        public ShiftDetView(string contextGuid)
        { ContextGuid = contextGuid; }

        /// <summary>
        /// Private and never read from a data row; only Clone_ShiftDetViewAsync carries it over, so
        /// views built by LoadData keep 0.
        /// </summary>
        private int GharardadID { get; set; } = 0;
        public short ShiftCodingId { get; set; }
        /// <summary>
        /// Index 0 is Saturday through index 6 Friday, as LoadData fills it. This differs from
        /// DayOfWeek numbering, where Sunday is 0.
        /// </summary>
        public bool[] DayOfWeeks { get; set; } = new bool[7];
        public ShiftDet.FriDayType Fritype = ShiftDet.FriDayType.EkhtiyariAndKarkard;
        public DateTime DateStartM { get; set; } = DateTime.Now;
        public DateTime DateFinishM { get; set; } = DateTime.Now;
        public short PeakOvertime { get; set; }
        public short ShiftId { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Set only from the Holidays_Tatil column or by cloning, so views built by
        /// ConvertToShiftDetViewAsync keep false.
        /// </summary>
        public bool IsDayTatilInTaghvim { private set; get; }
        public bool WorkOnHolidaysWithOutFriDay { get; set; }
        /// <summary>
        /// The date the view is evaluated for. The Friday checks in CheckIsWorkDay and
        /// SetClsShiftCodingAsync read its weekday, not DateStartM.
        /// </summary>
        private DateTime _currentDate = DateTime.Now;
        public ShiftCodeing ClsShiftCoding { get; set; } = new ShiftCodeing();
        private DateTime GharardadDateStartM { get; set; } = DateTime.Now;
        private DateTime GharardadDateFinishM { get; set; } = DateTime.Now;

        public ShiftDetView() { }

        /// <summary>
        /// Uses the same rule as SetClsShiftCodingAsync. A coding of type Tatil is never a work
        /// day, and a day not marked as a calendar holiday always is. On a holiday Friday only
        /// Fritype Elzami works; on any other holiday WorkOnHolidaysWithOutFriDay decides. Example:
        /// a holiday Friday with Fritype EkhtiyariAndKarkard returns false.
        /// </summary>
        public bool CheckIsWorkDay()
        {
            try
            {
                if (ClsShiftCoding.TypeShift == TypeShiftEnumType.Tatil) return false;
                if (!IsDayTatilInTaghvim) return true;
                return _currentDate.DayOfWeek != DayOfWeek.Friday ? WorkOnHolidaysWithOutFriDay : Fritype == ShiftDet.FriDayType.Elzami;
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Copies the schedule fields of source into a new view bound to contextGuid and
        /// dateForNewShift. When newShiftCoding is null, the coding is reloaded for the new date
        /// and holiday blanking is applied again. Otherwise the given coding is attached as it is,
        /// with no holiday check; GetShiftDetViewListAsync attaches its prepared after-midnight
        /// parts this way. PeakOvertime and Description are not copied.
        /// </summary>
        public static async Task<ShiftDetView> Clone_ShiftDetViewAsync(string contextGuid, ShiftDetView source, DateTime dateForNewShift, ShiftCodeing newShiftCoding, CancellationToken token)
        {
            try
            {
                ShiftDetView ret = new(contextGuid);

                for (int i = 0; i < 7; i++)
                    ret.DayOfWeeks[i] = source.DayOfWeeks[i];

                ret.Fritype = source.Fritype;
                ret.IsDayTatilInTaghvim = source.IsDayTatilInTaghvim;
                ret.WorkOnHolidaysWithOutFriDay = source.WorkOnHolidaysWithOutFriDay;
                ret.DateStartM = source.DateStartM;
                ret.DateFinishM = source.DateFinishM;
                ret.GharardadDateStartM = source.GharardadDateStartM;
                ret.GharardadDateFinishM = source.GharardadDateFinishM;
                ret.ShiftId = source.ShiftId;
                ret.GharardadID = source.GharardadID;
                ret._currentDate = source._currentDate;
                ret.ShiftCodingId = source.ShiftCodingId;
                ret.ContextGuid = contextGuid;
                // Overwrites the date copied from source just above, so the clone is always
                // evaluated for dateForNewShift.
                ret._currentDate = dateForNewShift;
                if (newShiftCoding == null)
                    await SetClsShiftCodingAsync(contextGuid, ret, dateForNewShift, token);
                else
                    ret.ClsShiftCoding = newShiftCoding;
                return ret;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        public static async Task<ShiftDetView> GetAsync(string contextGuid, SqlDataReader dr, DateTime dateM, CancellationToken token)
        {
            try
            {
                ShiftDetView ret = LoadData(contextGuid, dr);
                ret.ContextGuid = contextGuid;
                // Must be set before the coding is loaded, because SetClsShiftCodingAsync reads
                // _currentDate for its Friday test.
                ret._currentDate = dateM;
                await SetClsShiftCodingAsync(contextGuid, ret, dateM, token);
                return ret;
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Loads the coding by ShiftCodingId and stamps it with dateM. It then zeros the clock
        /// times and the entry and exit tolerances when the day is a calendar holiday the shift
        /// does not work: a Friday unless Fritype is Elzami, or any other day unless
        /// WorkOnHolidaysWithOutFriDay is set. ShiftId -1, which ConvertToShiftDetViewAsync
        /// assigns, skips the blanking entirely. The Friday test uses ret._currentDate, so callers
        /// must set it first.
        /// </summary>
        public static async Task SetClsShiftCodingAsync(string contextGuid, ShiftDetView ret, DateTime dateM, CancellationToken token)
        {
            try
            {
                ret.ClsShiftCoding = await ShiftCodeing.GetAsync(contextGuid, ret.ShiftCodingId, token);
                ret.ClsShiftCoding.CurrDate = dateM;
                if (ret.ShiftId != -1)
                {
                    if (ret.IsDayTatilInTaghvim)
                    {
                        if (ret._currentDate.DayOfWeek == DayOfWeek.Friday)
                        {
                            if (ret.Fritype != ShiftDet.FriDayType.Elzami)
                            {
                                ret.ClsShiftCoding.M1 = ret.ClsShiftCoding.M2 = ret.ClsShiftCoding.H1 = ret.ClsShiftCoding.H2 = ret.ClsShiftCoding.S1 = ret.ClsShiftCoding.S2 = ret.ClsShiftCoding.TajilV = ret.ClsShiftCoding.TakhirV = ret.ClsShiftCoding.TajilKh = ret.ClsShiftCoding.TakhirKh = 0;
                            }
                        }
                        else if (ret.IsDayTatilInTaghvim)
                        {
                            if (!ret.WorkOnHolidaysWithOutFriDay)
                            {
                                ret.ClsShiftCoding.M1 = ret.ClsShiftCoding.M2 = ret.ClsShiftCoding.H1 = ret.ClsShiftCoding.H2 = ret.ClsShiftCoding.S1 = ret.ClsShiftCoding.S2 = ret.ClsShiftCoding.TajilV = ret.ClsShiftCoding.TakhirV = ret.ClsShiftCoding.TajilKh = ret.ClsShiftCoding.TakhirKh = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        public static ShiftDetView LoadData(string contextGuid, SqlDataReader dr)
        {
            try
            {
                ShiftDetView ret = new(contextGuid);
                // Each column is read only when it is not DBNull, so a null keeps the property
                // default. The short casts unbox directly, so those columns must come back as
                // Int16.
                if (dr["ShiftCodingID"] != DBNull.Value) ret.ShiftCodingId =(short) dr["ShiftCodingID"];
                if (dr["Sat"] != DBNull.Value) ret.DayOfWeeks[0] = (bool)dr["Sat"];
                if (dr["Sun"] != DBNull.Value) ret.DayOfWeeks[1] = (bool)dr["Sun"];
                if (dr["Mon"] != DBNull.Value) ret.DayOfWeeks[2] = (bool)dr["Mon"];
                if (dr["Tue"] != DBNull.Value) ret.DayOfWeeks[3] = (bool)dr["Tue"];
                if (dr["Wed"] != DBNull.Value) ret.DayOfWeeks[4] = (bool)dr["Wed"];
                if (dr["Tur"] != DBNull.Value) ret.DayOfWeeks[5] = (bool)dr["Tur"];
                if (dr["Fri"] != DBNull.Value) ret.DayOfWeeks[6] = (bool)dr["Fri"];
                // Parsed through its string form, so FriType can come back as any integer column
                // type as long as the value fits in a short.
                if (dr["FriType"] != DBNull.Value) ret.Fritype = (ShiftDet.FriDayType)short.Parse(dr["FriType"].ToString());
                if (dr["Holidays_Tatil"] != DBNull.Value) ret.IsDayTatilInTaghvim = (bool)dr["Holidays_Tatil"];
                if (dr["Shift_Tatital"] != DBNull.Value) ret.WorkOnHolidaysWithOutFriDay = (bool)dr["Shift_Tatital"];
                if (dr["DateStartM"] != DBNull.Value) ret.DateStartM = (DateTime)dr["DateStartM"];
                if (dr["DateFinishM"] != DBNull.Value) ret.DateFinishM = (DateTime)dr["DateFinishM"];
                if (dr["PeakOvertime"] != DBNull.Value) ret.PeakOvertime = (short)dr["PeakOvertime"];
                if (dr["ShiftID"] != DBNull.Value) ret.ShiftId = (short)dr["ShiftID"];
                return ret;
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Returns the shift parts that belong to pDateM for a contract: today's shifts plus the
        /// after-midnight tail of yesterday's last shift, with today's last shift cut at midnight.
        /// Both day lists are sorted by entry time, so the last element is the latest-starting
        /// shift. personId is used only for the leave lookup. A cancellation noticed between steps
        /// returns null, but the awaited reads can still throw OperationCanceledException.
        /// </summary>
        public static async Task<List<ShiftDetView>> GetShiftDetViewListAsync(string contextGuid, DateTime pDateM, int pGharardadId, int personId, CancellationToken token)
        {
            try
            {
                List<ShiftDetView> fixTodayShift = new();
                if (token.IsCancellationRequested) return null;
                List<ShiftDetView> todayShifts = (await GetShiftDetViewOfDateAsync(contextGuid, pDateM, pGharardadId, token))?.OrderBy(p => p.ClsShiftCoding.Vorod).ToList();
                if (token.IsCancellationRequested) return null;
                List<ShiftDetView> yesterdayShifts = (await GetShiftDetViewOfDateAsync(contextGuid, pDateM.AddDays(-1), pGharardadId, token))?.OrderBy(p => p.ClsShiftCoding.Vorod).ToList();
                if (token.IsCancellationRequested) return null;
                // Only yesterday's latest-starting shift is checked for a part that runs into
                // pDateM.
                if (yesterdayShifts?.Count > 0)
                {
                    ShiftDetView lastYShift = yesterdayShifts[yesterdayShifts.Count - 1];
                    ShiftCodeing clsShiftCodingLY = lastYShift.ClsShiftCoding;
                    if (clsShiftCodingLY.NextDay && clsShiftCodingLY.KhorojEnd < clsShiftCodingLY.Vorod)//مثال شیفت 23:00 -> 01:00
                    {
                        if (token.IsCancellationRequested) return null;
                        // A daily leave recorded for personId on the previous day suppresses the
                        // tail, so no after-midnight part is added for it.
                        Morakhasidaily _morakhasiYesterday = await Morakhasidaily.GetAsync(contextGuid, pDateM.AddDays(-1), personId, token);
                        if (_morakhasiYesterday == null || _morakhasiYesterday.Id <= 0)
                        {
                            if (token.IsCancellationRequested) return null;
                            // The clone starts at 00:00:00 and keeps the original end, so for a
                            // 23:00 to 01:00 shift the part for pDateM runs from 00:00:00 to
                            // 01:00. Entry tolerances and the entry penalty are zeroed because the
                            // entry lies in yesterday's part. CurrDate moves one day forward.
                            ShiftCodeing shiftcodingNew = ShiftCodeing.Clone(lastYShift.ClsShiftCoding);
                            shiftcodingNew.H1 = 0;
                            shiftcodingNew.M1 = 0;
                            shiftcodingNew.S1 = 0;
                            shiftcodingNew.TajilV = 0;
                            shiftcodingNew.TakhirV = 0;
                            shiftcodingNew.JarimeV = 0;
                            shiftcodingNew.CurrDate = lastYShift.ClsShiftCoding.CurrDate.AddDays(1);
                            // Peak overtime before midnight stays with yesterday's part, so the tail drops it.
                            if (!(clsShiftCodingLY.PeakOvertimeTimeFormat < clsShiftCodingLY.Vorod))
                                shiftcodingNew.PeakOvertime = 0;
                            // Lunch is dropped from the tail when it lies wholly before midnight,
                            // meaning it starts after the entry minute and ends by minute 1440.
                            // Example: with entry 23:00 (minute 1380), a lunch at 1410 lasting 20
                            // minutes ends at 1430, so the tail gets no lunch.
                            if (clsShiftCodingLY.LunchTime > 0 && clsShiftCodingLY.StartLunchTime > clsShiftCodingLY.Vorod.TimeOfDay.TotalMinutes && (clsShiftCodingLY.StartLunchTime + clsShiftCodingLY.LunchTime) <= 1440)
                            {
                                shiftcodingNew.LunchTime = 0;
                                shiftcodingNew.StartLunchTime = 0;
                            }
                            ShiftDetView yPart2 = await Clone_ShiftDetViewAsync(contextGuid, lastYShift, pDateM, shiftcodingNew, token);
                            fixTodayShift.Add(yPart2);
                        }
                    }
                    else if (clsShiftCodingLY.NextDay && clsShiftCodingLY.KhorojEnd > clsShiftCodingLY.Vorod && clsShiftCodingLY.PeakOvertime > 0 && clsShiftCodingLY.PeakOvertimeTimeFormat < clsShiftCodingLY.Vorod)
                    {
                        // Reached when yesterday's last shift is flagged NextDay, ends after its
                        // entry clock time, and has peak overtime timed before the entry, which
                        // places that overtime on the next day. A stub part from 00:00:00 to
                        // 00:00:05 carries only the peak overtime into pDateM, with tolerances,
                        // penalty and lunch cleared. Unlike the branch above, this one makes no
                        // leave lookup.
                        ShiftCodeing shiftcodingNew = ShiftCodeing.Clone(lastYShift.ClsShiftCoding);
                        shiftcodingNew.H1 = 0;
                        shiftcodingNew.M1 = 0;
                        shiftcodingNew.S1 = 0;
                        shiftcodingNew.TajilV = 0;
                        shiftcodingNew.TakhirV = 0;
                        shiftcodingNew.JarimeV = 0;
                        shiftcodingNew.H2 = 0;
                        shiftcodingNew.M2 = 0;
                        shiftcodingNew.S2 = 5;
                        shiftcodingNew.TajilKh = 0;
                        shiftcodingNew.TakhirKh = 0;
                        shiftcodingNew.CurrDate = clsShiftCodingLY.CurrDate.AddDays(1);
                        shiftcodingNew.LunchTime = 0;
                        shiftcodingNew.StartLunchTime = 0;
                        if (token.IsCancellationRequested) return null;
                        ShiftDetView yPart2 = await Clone_ShiftDetViewAsync(contextGuid, lastYShift, pDateM, shiftcodingNew, token);
                        fixTodayShift.Add(yPart2);
                    }
                }
                if (todayShifts?.Count > 0)
                {
                    // Today's latest-starting shift is edited in place. Its coding was freshly
                    // loaded by GetShiftDetViewOfDateAsync for this call.
                    ShiftDetView tShift = todayShifts[todayShifts.Count - 1];
                    ShiftCodeing ClsShiftCodingToday = tShift.ClsShiftCoding;
                    if (ClsShiftCodingToday.NextDay && ClsShiftCodingToday.KhorojEnd < ClsShiftCodingToday.Vorod) //مثال شیفت 23:00 -> 01:00
                    {
                        // Cuts the crossing shift at 23:59:59 and clears the exit tolerances,
                        // because the exit falls in the tail part that the next day's call builds
                        // from this shift.
                        ClsShiftCodingToday.H2 = 23;
                        ClsShiftCodingToday.M2 = 59;
                        ClsShiftCodingToday.S2 = 59;
                        ClsShiftCodingToday.TajilKh = 0;
                        ClsShiftCodingToday.TakhirKh = 0;
                        // Lunch stays only if it is set and starts at or after the entry minute. A
                        // lunch timed before the entry is after midnight and belongs to the tail.
                        // Example: with entry 23:00 (minute 1380), a lunch starting at minute 30
                        // is removed here.
                        if (ClsShiftCodingToday.LunchTime == 0 || ClsShiftCodingToday.StartLunchTime < ClsShiftCodingToday.Vorod.TimeOfDay.TotalMinutes)
                        {
                            ClsShiftCodingToday.StartLunchTime = 0;
                            ClsShiftCodingToday.LunchTime = 0;
                        }
                        // Peak overtime timed before the entry clock time falls after midnight, so
                        // it belongs to the next day's part, not today's.
                        if (ClsShiftCodingToday.PeakOvertime > 0 && ClsShiftCodingToday.PeakOvertimeTimeFormat < ClsShiftCodingToday.Vorod)
                            ClsShiftCodingToday.PeakOvertime = 0;
                    }
                    else if (ClsShiftCodingToday.NextDay && ClsShiftCodingToday.KhorojEnd > ClsShiftCodingToday.Vorod && ClsShiftCodingToday.PeakOvertime > 0 && ClsShiftCodingToday.PeakOvertimeTimeFormat < ClsShiftCodingToday.Vorod)
                    {
                        // Matches the stub case built for yesterday: today keeps this shift but
                        // loses the peak overtime that the next day's stub part carries.
                        ClsShiftCodingToday.PeakOvertime = 0;

                    }
                    fixTodayShift.AddRange(todayShifts);
                }

                // Sorting by H1 puts an after-midnight part (H1 0) ahead of today's own shifts.
                return token.IsCancellationRequested ? null : fixTodayShift
                    .OrderBy(p => p.ClsShiftCoding.H1).ToList();
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Reads every shift detail row of the contract for pDateM through
        /// SP_ShiftDetView_SelectRowByDate. Each row is built with GetAsync, so every view gets its
        /// coding for that date and the holiday blanking. Cancellation is rethrown without logging;
        /// other errors are logged and rethrown.
        /// </summary>
        public static async Task<List<ShiftDetView>> GetShiftDetViewOfDateAsync(string contextGuid, DateTime pDateM, int pGharardadId, CancellationToken token)
        {
            bool semaphoreHasBeenTaken = false;
            try
            {
                // acquire the permit
                await _databaseSemaphore.WaitAsync(token);
                // This flag lets the finally block release only a permit that was actually
                // acquired, since WaitAsync can throw on cancellation before granting one.
                semaphoreHasBeenTaken = true;

                List<ShiftDetView> res = new();
                using (SqlConnection cn = new(Extensions.GetSqlConnectionString(contextGuid)))
                {
                    using SqlCommand cmd = new("SP_ShiftDetView_SelectRowByDate", cn)
                    { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@GharardadID", pGharardadId);
                    cmd.Parameters.AddWithValue("@Date", pDateM);
                    await cn.OpenAsync(token);
                    using SqlDataReader dr = await cmd.ExecuteReaderAsync(token);
                    // Each row awaits a coding lookup while the reader stays open and the permit
                    // is held.
                    while (await dr.ReadAsync(token))
                        res.Add(await GetAsync(contextGuid, dr, pDateM, token));
                    cn.Close();
                    return res;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _databaseSemaphore.Release();
            }
        }

        /// <summary>
        /// Follows the same flow as GetShiftDetViewOfDateAsync, including the shared permit and the
        /// release flag, but calls SP_ShiftDetView_GetAllByDate.
        /// </summary>
        public static async Task<List<ShiftDetView>> GetAllShiftDetViewOfDateAsync(string contextGuid, DateTime pDateM, int gharardadId, CancellationToken token)
        {
            bool semaphoreHasBeenTaken = false;
            try
            {
                // acquire the permit
                await _databaseSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;

                List<ShiftDetView> res = new();
                using (SqlConnection cn = new(Extensions.GetSqlConnectionString(contextGuid)))
                {
                    using SqlCommand cmd = new("SP_ShiftDetView_GetAllByDate", cn)
                    { CommandType = CommandType.StoredProcedure };
                    cmd.Parameters.AddWithValue("@Date", pDateM);
                    cmd.Parameters.AddWithValue("@GharardadId", gharardadId);

                    await cn.OpenAsync(token);
                    using SqlDataReader dr = await cmd.ExecuteReaderAsync(token);
                    while (await dr.ReadAsync(token))
                        res.Add(await GetAsync(contextGuid, dr, pDateM, token));
                    cn.Close();
                    return res;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _databaseSemaphore.Release();
            }
        }

        /// <summary>
        /// Builds a view from a programmable shift with all seven days enabled, evaluated for the
        /// current clock date. ShiftId -1 makes SetClsShiftCodingAsync leave the coding times
        /// intact. IsDayTatilInTaghvim stays false, so CheckIsWorkDay on the result is true unless
        /// the coding type is Tatil. A null input returns null. Errors go to WebErrorLog instead of
        /// the Serilog log used elsewhere in the class.
        /// </summary>
        public static async Task<ShiftDetView> ConvertToShiftDetViewAsync(string contextGuid, ShiftProgrammableDet pProgrammableDet, CancellationToken token)
        {
            try
            {
                if (pProgrammableDet != null)
                {
                    ShiftDetView xDetView = new(contextGuid)
                    {
                        _currentDate = DateTime.Now,
                        ShiftCodingId = pProgrammableDet.ShiftCodingID,
                        DateStartM = pProgrammableDet.DateStartM,
                        DateFinishM = pProgrammableDet.DateFinishM,
                        Description = pProgrammableDet.Desc,
                        Fritype = pProgrammableDet.FriDayType,
                        ShiftId = -1,
                        WorkOnHolidaysWithOutFriDay = pProgrammableDet.WorkOnHolidays
                    };
                    for (int i = 0; i < 7; i++)
                        xDetView.DayOfWeeks[i] = true;
                    await SetClsShiftCodingAsync(contextGuid, xDetView, xDetView._currentDate, token);
                    return xDetView;
                }
            }
            catch (Exception ex) { WebErrorLog.ErrorLogInstance.StartLog(ex); throw; }
            return null;
        }

        /// <summary>
        /// Adds up, over the entry/exit pairs, the minutes each pair overlaps the lunch window. The
        /// window runs from StartLunchTime to StartLunchTime + LunchTime, in minutes of the day;
        /// for example, a lunch at 720 lasting 30 gives 720 to 750. A pair with equal entry and
        /// exit adds nothing. A pair at 00:00 ends the loop, so any pairs after it are ignored.
        /// </summary>
        public int GetLunchMinutes(IEnumerable<CoupleTaradod> coupleTaradod)
        {
            try
            {
                int lunchDuration = 0;
                foreach (CoupleTaradod taradodRecords in coupleTaradod)
                {
                    if (taradodRecords.VTime == taradodRecords.KTime)
                    {
                        if (taradodRecords.VTime == "00:00")
                            break;
                    }
                    else
                    {
                        var LunchStartMinutes = ClsShiftCoding.StartLunchTime;
                        var LunchEndMinutes = (short)(ClsShiftCoding.LunchTime + ClsShiftCoding.StartLunchTime);
                        lunchDuration += taradodRecords.GetLunchMinutes(LunchStartMinutes, LunchEndMinutes);
                    }
                }
                return lunchDuration;
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// True when CalcEnteghalInSrcDate is set on the coding and its entry time of day is at
        /// most 00:00:01, such as a tail part starting at 00:00:00. Nothing is awaited, so the task
        /// completes synchronously.
        /// </summary>
        public async Task<bool> IsCalcInSourceDateAsync()
        {
            try
            {
                return ClsShiftCoding.CalcEnteghalInSrcDate && ClsShiftCoding.Vorod.TimeOfDay <= new TimeSpan(0, 0, 0, 1);
            }
            catch (Exception ex) { Log.Error(ex, ""); throw; }
        }

        /// <summary>
        /// Returns 0 when no coding is attached.
        /// </summary>
        public int GetShiftLunchMinutes => ClsShiftCoding?.LunchTime ?? 0;

    }
}
