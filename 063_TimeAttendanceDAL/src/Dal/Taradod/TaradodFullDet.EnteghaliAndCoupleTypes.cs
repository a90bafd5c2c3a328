/*
 * Sets up and classifies the attendance records held for one date, working on state shared across
 * the partial class: TaradodsCurrentDay, TaradodsNextDay, CoupleTaradodCurrentDay, Setting,
 * Contract and ShiftDetViews. Two routines remove records marked SenftajiRecord, deleting each
 * from storage first and then from the in-memory list so the two stay in step.
 * UpdateCoupleTypesAsync then walks the current day's couples and sets each TypeTaradod. The order
 * of rules it applies is: zero times, mission types, explicit record types, official-holiday
 * rules, and finally the shift's own coding.
 */
using Newtonsoft.Json;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Reflection.Emit;
using System.Runtime.Remoting.Contexts;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.View.Taradod;

namespace TimeAttendanceDAL.Dal.Taradod
{
    public partial class TaradodFullDet
    {
        /// <summary>
        /// Removes SenftajiRecord entries that sit at the day boundary. On the current day it
        /// removes at most one. On the next day it removes those that duplicate the date of the
        /// next day's first real record but not its times. Errors are logged and swallowed, so the
        /// caller carries on after a failure.
        /// </summary>
        async Task RemoveEnteghliTaradodsOfCurDateAsync(CancellationToken token)
        {
            try
            {
                // Find returns the first match or null. A record at 23:59:59.400 qualifies, while
                // one at 23:59:58 does not.
                var tcp = TaradodsCurrentDay.Find(p => p.IsVirtual == SavedTaradodEnumType.SenftajiRecord && p.DateTimeLogM.TimeOfDay >= new TimeSpan(23, 59, 59));
                if (tcp != null)
                {
                    // The store delete comes first, so if it throws, the record is still in
                    // TaradodsCurrentDay and the list does not drift from storage.
                    await tcp.DeleteAsync(token);
                    TaradodsCurrentDay.Remove(tcp);
                    tcp = null;
                }
                // The reference is the first non-SenftajiRecord entry in list order. A null
                // TaradodsNextDay yields a null tnp and skips the next-day cleanup.
                var tnp = TaradodsNextDay?.FirstOrDefault(p => p.IsVirtual != SavedTaradodEnumType.SenftajiRecord);
                if (tnp != null)
                {
                    // An entry is kept only when both VTime and KTime equal the reference's. If
                    // just one differs, it is removed. ToList copies the matches so removing them
                    // below does not disturb the enumeration.
                    var lisT = TaradodsNextDay.Where(p => p.IsVirtual == SavedTaradodEnumType.SenftajiRecord
                            && p.DateLogM == tnp.DateLogM && !(p.VTime == tnp.VTime && p.KTime == tnp.KTime))
                        .ToList();
                    if (lisT.Count > 0)
                    {
                        foreach (var item in lisT)
                        {
                            await item.DeleteAsync(token);
                            TaradodsNextDay.Remove(item);
                            // Next-day couples are rebuilt and ReloadNextRow is raised after every
                            // removal, so callers see the next day as changed.
                            ResetCoupleTaradodNextDay();
                            ReloadNextRow = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {

                // OperationCanceledException also lands here and is logged rather than propagated.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        /// <summary>
        /// Removes every SenftajiRecord entry of the current day, whatever its time. Unlike the
        /// older routine, failures are rethrown to the caller after logging.
        /// </summary>
        public async Task RemoveEnteghliTaradodsOfCurDateNewAsync(CancellationToken token)
        {
            try
            {
                // The matches are copied before the loop, because removing items from
                // TaradodsCurrentDay while enumerating a live Where over it would throw.
                var myList = TaradodsCurrentDay.Where(p => p.IsVirtual == SavedTaradodEnumType.SenftajiRecord).ToList();
                if (myList != null)
                {
                    foreach (var item in myList)
                    {
                        // If DeleteAsync fails partway, the earlier items are already gone from
                        // both the store and the list, while the failing item and later ones
                        // remain in both.
                        await item.DeleteAsync(token);
                        TaradodsCurrentDay.Remove(item);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation propagates unlogged.
                throw;
            }
            catch (Exception e)
            {
                // Any other failure is logged and then rethrown, so the caller still sees it.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
                throw;
            }
        }

        /// <summary>
        /// Assigns TypeTaradod to every couple of the current day. thisDayHasShift is the caller's
        /// statement that the date has a shift, and it gates the official-holiday rules. The couple
        /// array must be non-empty, since element 0 supplies the date; an empty array ends in the
        /// catch with nothing assigned.
        /// </summary>
        async Task UpdateCoupleTypesAsync(bool thisDayHasShift, CancellationToken token)
        {
            try
            {
                
                var sWatch = Stopwatch.StartNew();
                long lastTimeWatch = sWatch.ElapsedMilliseconds;
                CoupleTaradod[] coupleTars = CoupleTaradodCurrentDay;
                long time1 = sWatch.ElapsedMilliseconds - lastTimeWatch;
                lastTimeWatch = sWatch.ElapsedMilliseconds;
                var setting = Setting;
                List<int> times1AndTime2InShiftPlusTime1AndTime2InShifts = new();
                List<int> times3AndTimeOutInSHiftPlusTimeCoding_InShiftAndTimeCoding_OutShiftPlustimeTimerOut_InAndTimeTimerOut_OutPlusApplyKar_InShiftAndApplyKar_OutShift = new();
                bool isCalcHoliday = setting.CodeingAccounting.IsCalcHoliday;
                // The Friday check only chooses between the two holiday presence types further
                // down, for example EzafeCalmeNia... on a Friday and PresenceIn... on any other
                // day.
                bool isTaHoliday = coupleTars[0].DateM.DayOfWeek == DayOfWeek.Friday;

                // The holiday lookup uses default rather than token, so it cannot be cancelled. A
                // missing holiday row yields null, which counts as not StRasmi.
                var jj = await TimeAttendanceDAL.Dal.Other.Holiday.GetAsync(ContextGuid, coupleTars[0].DateM, default);
                bool jjIsVirtuallDay = jj?.StRasmi??false;
                for (int i = 0; i < coupleTars.Length; i++)
                {

                    CoupleTaradod couple = coupleTars[i];
                    // A couple whose both times are "00:00" is treated as empty and becomes
                    // Absence, regardless of any other field.
                    if (couple.VTime == "00:00" && couple.KTime == "00:00")
                    {
                        couple.TypeTaradod = TypeTaradodEnumType.Absence;
                        continue;
                    }

                    // For virtual couples, a Mission or HourlyMission on the V side wins, and
                    // otherwise the K side is checked. If neither side is a mission, TypeTaradod
                    // is left unchanged.
                    if (couple.IsTaradodVirtual)
                    {

                        switch (couple.Vtaradod.TypeTaradodVacationOrMission)
                        {
                            case TypeTaradodEnumType.Mission:
                            case TypeTaradodEnumType.HourlyMission:
                                couple.TypeTaradod = couple.Vtaradod.TypeTaradodVacationOrMission;
                                break;
                            default:
                                if (couple.Ktaradod.TypeTaradodVacationOrMission == TypeTaradodEnumType.Mission
                                    || couple.Ktaradod.TypeTaradodVacationOrMission == TypeTaradodEnumType.HourlyMission
                                    )
                                    couple.TypeTaradod = couple.Ktaradod.TypeTaradodVacationOrMission;
                                break;
                        }
                    }
                    else
                    {
                        // The V record's type wins when it is one of the four explicit kinds.
                        // Failing that, the K record's type is used. For example, V=Presence with
                        // K=EzafeKar gives EzafeKar.
                        if (couple.Vtaradod.TypeTaradod == TypeTaradodEnumType.BonBast
                            || couple.Vtaradod.TypeTaradod == TypeTaradodEnumType.QorooBaKarWithOutHoquq
                            || couple.Vtaradod.TypeTaradod == TypeTaradodEnumType.EzafeKar
                            || couple.Vtaradod.TypeTaradod == TypeTaradodEnumType.MarkhasiStatRasmiNegahDar)
                            couple.TypeTaradod = couple.Vtaradod.TypeTaradod;
                        else

                                if (couple.Ktaradod.TypeTaradod == TypeTaradodEnumType.BonBast
                            || couple.Ktaradod.TypeTaradod == TypeTaradodEnumType.QorooBaKarWithOutHoquq
                            || couple.Ktaradod.TypeTaradod == TypeTaradodEnumType.EzafeKar
                            || couple.Ktaradod.TypeTaradod == TypeTaradodEnumType.MarkhasiStatRasmiNegahDar)
                            couple.TypeTaradod = couple.Ktaradod.TypeTaradod;
                        else
                        {

                            // The holiday rules apply only when the date is an official holiday,
                            // the setting IsCalcHoliday is on, and the caller reports no shift for
                            // the day.
                            if (jjIsVirtuallDay && isCalcHoliday && !thisDayHasShift)
                            {
                                // A non-SenftajiRecord entry on such a day counts directly as
                                // holiday presence.
                                if (couple.Vtaradod.IsVirtual != SavedTaradodEnumType.SenftajiRecord)
                                    couple.TypeTaradod = isTaHoliday ? TypeTaradodEnumType.EzafeCalmeNiaCodingRestDayInSysInVirtualHoliday : TypeTaradodEnumType.PresenceInCodingRestDayInSysOutVirtualHoliday;
                                else if (Contract != null)
                                {

                                    // This branch is reached only for a SenftajiRecord entry with
                                    // a contract; without Contract, TypeTaradod keeps its previous
                                    // value.
                                    var shifts = ShiftDetViews;
                                    long time3 = sWatch.ElapsedMilliseconds - lastTimeWatch;
                                    lastTimeWatch = sWatch.ElapsedMilliseconds;
                                    times1AndTime2InShiftPlusTime1AndTime2InShifts.Add((int)time3);

                                    if (thisDayHasShift)
                                    {
                                        couple.TypeTaradod = shifts?.Count > 0 && !shifts[0].ClsShiftCoding.CalcEnteghalInSrcDate ? isTaHoliday ? TypeTaradodEnumType.EzafeCalmeNiaCodingRestDayInSysInVirtualHoliday : TypeTaradodEnumType.PresenceInCodingRestDayInSysOutVirtualHoliday : TypeTaradodEnumType.Absence;
                                    }
                                    else
                                    {
                                        // Shifts are fetched for the day before DateM, since the
                                        // SenftajiRecord entry is judged by the previous date's
                                        // shift coding.
                                        var vt = await ShiftDetView.GetShiftDetViewListAsync(ContextGuid, DateM.AddDays(-1), Contract.ID, Contract.PersonId, token);

                                        var shifts2 = vt;
                                        // The check below reads shifts2 only after this call has
                                        // completed.
                                        await TaradodFullDet.FixShiftCodingIfHasVacationAsync(ContextGuid, "UpdateCoupleTypesAsync", DateM, PersonInfo.Id, Setting.CalcEkWhenHasVacationOrMission, Morakhasi?.Id ?? 0, shifts2, token);
                                        long time4 = sWatch.ElapsedMilliseconds - lastTimeWatch;
                                        lastTimeWatch = sWatch.ElapsedMilliseconds;
                                        times3AndTimeOutInSHiftPlusTimeCoding_InShiftAndTimeCoding_OutShiftPlustimeTimerOut_InAndTimeTimerOut_OutPlusApplyKar_InShiftAndApplyKar_OutShift.Add((int)time4);

                                        // The last shift of the previous day decides the outcome.
                                        // If CalcEnteghalInSrcDate is false, the couple is holiday
                                        // presence; if it is true, or there are no shifts, it is
                                        // Absence.
                                        couple.TypeTaradod = shifts2?.Count > 0 && !shifts2[shifts2.Count - 1].ClsShiftCoding.CalcEnteghalInSrcDate ? isTaHoliday ? TypeTaradodEnumType.EzafeCalmeNiaCodingRestDayInSysInVirtualHoliday : TypeTaradodEnumType.PresenceInCodingRestDayInSysOutVirtualHoliday : TypeTaradodEnumType.Absence;
                                    }
                                }
                            }
                            else
                            {
                                // Without a contract no shifts are looked up, so the couple ends
                                // as Absence.
                                List<ShiftDetView> shifts = null;
                                if (Contract != null)
                                    shifts = ShiftsOfCouple(couple, ShiftDetViews);


                                if (shifts != null && shifts.Count > 0)
                                {
                                    // Only the first matching shift's TypeTaradodInShift is used.
                                    // For example, KarKard maps to MarkhasiStatRasmiNegahDar, and
                                    // any unlisted value maps to Absence.
                                    switch (shifts[0].ClsShiftCoding.TypeTaradodInShift)
                                    {
                                        case TypeTaradodInShiftEnum.Presence:
                                            couple.TypeTaradod = TypeTaradodEnumType.Presence;
                                            break;
                                        case TypeTaradodInShiftEnum.Absence:
                                            couple.TypeTaradod = TypeTaradodEnumType.QorooBaKarWithOutHoquq;
                                            break;
                                        case TypeTaradodInShiftEnum.EzafeKar:
                                            couple.TypeTaradod = TypeTaradodEnumType.EzafeKar;
                                            break;
                                        case TypeTaradodInShiftEnum.KarKard:
                                            couple.TypeTaradod = TypeTaradodEnumType.MarkhasiStatRasmiNegahDar;
                                            break;
                                        case TypeTaradodInShiftEnum.QorooBaKarBaDarNazarGereftaneMazaya:
                                            couple.TypeTaradod = TypeTaradodEnumType.BonBast;
                                            break;
                                        default:
                                            couple.TypeTaradod = TypeTaradodEnumType.Absence;
                                            break;
                                    }
                                }
                                else
                                    couple.TypeTaradod = TypeTaradodEnumType.Absence;
                            }
                        }
                    }
                }

                long time5 = sWatch.ElapsedMilliseconds - time1;
                lastTimeWatch = sWatch.ElapsedMilliseconds;
                sWatch = null;
                coupleTars = null;
                times1AndTime2InShiftPlusTime1AndTime2InShifts = null;
                times3AndTimeOutInSHiftPlusTimeCoding_InShiftAndTimeCoding_OutShiftPlustimeTimerOut_InAndTimeTimerOut_OutPlusApplyKar_InShiftAndApplyKar_OutShift = null;
            }
            catch (Exception e)
            {

                // Failures, including cancellation, are logged and not rethrown. Couples processed
                // before the failure keep their new types.
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
    }
}
