/*
 * Recomputes work-type results for attendance pairs held by the partial TaradodFullDet class. The
 * today pass walks up to eight next-day pairs and recalculates only ImageRe entries whose settings
 * or shift say to calculate in the source date. It then deducts lunch minutes from _hozor. The
 * month pass walks every read-only pair and recalculates it, skipping pairs that belong to another
 * date's calculation. Both passes log and swallow exceptions, so results from pairs already
 * handled stay in place.
 */
using EntityCache.Business.Attendance;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.View.Taradod;
using PacketParser.Entities.Attendance;

namespace TimeAttendanceDAL.Dal.Taradod
{
    public partial class TaradodFullDet
    {
        /// <summary> تصحیح سکوانسها و هایپر متیک تبادلی </summary>		
        public async Task ClacAllOfTodayKarkardTypes(bool isLunchCalcedBefore, CancellationToken token)
        {
            try
            {
                // The next-day shift list is loaded once and reused both for the per-pair shift
                // lookup and for the lunch step.
                var nextShiftList = await GetShiftDetViewsNextDayAsync(token);
                for (int i = 0; i < 8; i++)
                {
                    CoupleTaradod item = CoupleTaradodNextDay[i];
                    // The pairs are treated as filled from the start. The first null slot, missing
                    // side or Id of 0 ends the walk, so later slots are never examined.
                    if (item == null) break;
                    if (item.Vtaradod is null || item.Ktaradod is null || item.Vtaradod?.Id == 0 || item.Ktaradod?.Id == 0) break;

                    ShiftDetView? det = await nextShiftList.GetShiftAsync(item.Vtaradod.DateTimeLogM, token);

                    // A day-shift pair whose entry is not an image entry stops the walk.
                    if (det?.ClsShiftCoding?.TypeShift == TypeShiftEnumType.DayShift &&
                       item.Vtaradod.IsVirtual != SavedTaradodEnumType.ImageRe &&
                       item.Vtaradod.IsVirtual != SavedTaradodEnumType.Image)
                        break;

                    // The source-date checks run in order: the global setting, then the first
                    // next-day shift, then the pair's own shift. If none applies, the walk ends.
                    if (item.Vtaradod.IsVirtual == SavedTaradodEnumType.ImageRe)
                    {
                        if (Setting.CalcEkInSourceDate)
                            await CalcAllOfkarkardTypesAsync(item, nextShiftList, token);
                        else if (nextShiftList?.Any() == true && await nextShiftList[0].IsCalcInSourceDateAsync())
                            await CalcAllOfkarkardTypesAsync(item, nextShiftList, token);
                        else if (det != null && await det.IsCalcInSourceDateAsync())
                            await CalcAllOfkarkardTypesAsync(item, nextShiftList, token);
                        else if (det == null || !await det.IsCalcInSourceDateAsync())
                            break;
                    }
                }

                // محاسبه مدت زمان ناهار فقط برای کارکردهای شیفت ترانسفر است که در روزی قبل یا بعد تاردد هستند
                var q = nextShiftList?.Where(q => q.ClsShiftCoding.LunchTime > 0 &&
                            q.ClsShiftCoding.VorodStart.TimeOfDay != q.ClsShiftCoding.KhorojEnd.TimeOfDay);
                if (q?.Any() == true)
                {
                    foreach (var item in q)
                    {
                        // Lunch is deducted only for shifts calculated in the source date.
                        if (!await item!.IsCalcInSourceDateAsync()) continue;
                        // This skip prevents a second deduction when the caller already handled
                        // lunch. Day shifts are also skipped.
                        if (isLunchCalcedBefore || item.ClsShiftCoding?.TypeShift == TypeShiftEnumType.DayShift) continue;
                        var lunch = item!.GetLunchMinutes(CoupleTaradodNextDay);
                        // Each qualifying shift deducts separately. For example, 9h of _hozor with
                        // a 30-minute lunch becomes 8h30.
                        if (lunch > 0) _hozor = _hozor.Value.Add(-TimeSpan.FromMinutes(lunch));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary> تصحیح سکوانس روزهای گذشته که بعدا تردد گرفته اند </summary>		
        public async Task ClacAllOfThisMonthKarkardTypes(CancellationToken token)
        {
            try
            {
                foreach (CoupleTaradod item in CoupleTaradodReadOnly)
                {
                    // A pair with no exit ends the walk rather than being skipped.
                    if (item.Ktaradod is null) break;
                    // Pairs whose entry time is not earlier than their exit time are not
                    // calculated.
                    if (item.Vtaradod.DateTimeLogM >= item.Ktaradod.DateTimeLogM) continue;
                    // With both settings on, ImageRe entries are left for the today pass so they
                    // are not calculated twice.
                    if (Setting.AutomaticCalcMovetoNextDay &&
                        Setting.CalcEkInSourceDate && item.Vtaradod.IsVirtual == SavedTaradodEnumType.ImageRe)
                        continue;

                    ShiftDetView? det = await ShiftDetViews.GetShiftAsync(item.Vtaradod.DateTimeLogM, token);
                    if (det is null)
                    {
                        if (item.Vtaradod.IsVirtual == SavedTaradodEnumType.ImageRe)
                        {
                            // When no shift covers the entry time, the previous day's shifts are
                            // loaded and adjusted for vacation. This decides whether the pair
                            // belongs to that day.
                            List<ShiftDetView> nextShiftList = await ShiftDetView.GetShiftDetViewListAsync
                                (ContextGuid, DateM.AddDays(-1), Contract.ID, Contract.PersonId, token);

                            await FixShiftCodingIfHasVacationAsync(ContextGuid, nameof(ClacAllOfTodayKarkardTypes), DateM, Contract.PersonId,
                                   Setting.CalcEkWhenHasVacationOrMission, Morakhasi?.Id ?? 0, nextShiftList, token);

                            // If the previous day's last shift calculates transfers in its own
                            // date, this pair is left to that date.
                            if (nextShiftList?.Count > 0 && nextShiftList[^1].ClsShiftCoding.CalcEnteghalInSrcDate)
                                continue;
                        }
                        await CalcAllOfkarkardTypesAsync(item, ShiftDetViews, token);
                        continue;
                    }
                    // Transfer pairs under a source-date shift are skipped here because the today
                    // pass calculates them.
                    if (await det.IsCalcInSourceDateAsync() && item.IsEnteghaliTaradod) continue;
                    await CalcAllOfkarkardTypesAsync(item, ShiftDetViews, token);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
