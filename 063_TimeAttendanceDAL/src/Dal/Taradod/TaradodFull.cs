/*
 * Builds one person's day-by-day attendance detail rows for a date range. It first deletes saved
 * log entries of two saved types in the range. It then loads settings, leaves, weekly work
 * patterns, stored day details, contracts, holidays, raw log entries and shift details, and walks
 * the days one at a time, passing each day's matching slice to TaradodFullDet.GetAsyncNew. Results
 * are appended to ListTaradodDets and sorted by date. The same instance is returned, and the
 * optional completion source is signalled on every exit path.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities.Attendance;
using Serilog;
using SmartAssembly.Attributes;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Settings;
using EntityCache.Business.Attendance;

#endregion

namespace TimeAttendanceDAL.Dal.Taradod
{
    [Serializable, DoNotPruneType]
    public partial class TaradodFull : IDisposable
    {

        public async Task<TaradodFull> GenerateAllTaradodAsync(DateTime pDate1, DateTime pDate2,
            Person pperson, bool checkValidationVorodAndKHoroj, CancellationToken token,
            TaskCompletionSource<bool> notifyCompleted)
        {
            try
            {
                if (token.IsCancellationRequested)
                    return this;
                // Both bounds are truncated to midnight, and date22 becomes the last second of the
                // final day; for example, an end of 10 Mar 14:00 gives a walk limit of 10 Mar
                // 23:59:59.
                _date1 = pDate1.Date;
                _date2 = pDate2.Date;

                var date11 = _date1.Date;
                var date22 = _date2.Date.AddDays(1).AddSeconds(-1);

                ClsPerson = pperson;

                var listTask = new List<Task<TaradodFullDetView>>();

                // A missing person or a reversed range exits before anything is deleted or loaded,
                // but the finally block still signals completion.
                if (ClsPerson == null || _date1 > _date2)
                    return this;

                Year = Utilities.YearOfDateCalendar(Calendar.MiladiToCalture(pDate1)).ToString();
                Month = Utilities.MonthOfDateCalendar(Calendar.MiladiToCalture(pDate1)).ToString();

                // The deletion window starts five seconds after the first day's midnight and runs
                // to the end of the day after the last day.
                await LogOnPersonel.DeleteAllAsync(ContextGuid, ClsPerson.Id, date11.AddSeconds(5), date22.AddDays(1),
                    SavedTaradodEnumType.DaryaftShodeDastiMablagh, token);
                await LogOnPersonel.DeleteAllAsync(ContextGuid, ClsPerson.Id, date11.AddSeconds(5), date22.AddDays(1),
                    SavedTaradodEnumType.DaryaftShodeAkharin, token);


                var taradodSetting = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid, token);

                var _personLeaveBusiness =
                    await AttPersonLeaveBusiness.GetAllAsync(ContextGuid);

                var morakhasiList = await Morakhasidaily.GetAllAsync(ContextGuid, ClsPerson.Id);

                var listATT_TaradodDet = await ATT_TaradodDet.GetAllAsync(ContextGuid, ClsPerson.Id, _date1, _date2, token);



                var ghlist = await GharardadNew.GetAllAsync(ContextGuid, new List<int> { ClsPerson.Id }, pDate1,
                    pDate2, token);
                var ghList = ghlist?.ToList();
                // With exactly one contract, it is used whatever its dates; otherwise the contract
                // covering the first day is chosen, which may be null.
                var gharardadNew =
                    ghList?.Count == 1
                        ? ghList[0]
                        : ghList?.FirstOrDefault(p => p.DateStartM <= _date1 && _date1 <= p.DateFinishM);

                var holidaysList = await Holiday.GetAllAsync(ContextGuid, _date1, _date2, true);

                // Raw entries are loaded from the day before the range to the end of the day after
                // it, the same widened window the dictionary and shift lookups use.
                var logOnPersonelsList =
                    await LogOnPersonel.GetAllByPersonIdAsync(ContextGuid, ClsPerson.Id, _date1.AddDays(-1).Date,
                        _date2.Date.AddDays(2).AddSeconds(-1), token);

                var logonPersonelsDictionary = GetLogonPersonelsDictionary(date11.AddDays(-1), date22.AddDays(1),
                    logOnPersonelsList);

                var personLeaveBusinessOrderedList = _personLeaveBusiness.Where(p => p.PersonGuid == ClsPerson.Guid)
                    .OrderByDescending(p => p.DateFrom)
                    .ToList();

                var shiftDetViewsDictionary = new Dictionary<DateTime, List<ShiftDetView>>();
                shiftDetViewsDictionary = await GetShiftDetViewsDictionary(date11.AddDays(-1), date22.AddDays(1),
                    taradodSetting, morakhasiList, gharardadNew, token);

                var devicesList = await Device.DeviceInfo.GetAllAsync(ContextGuid, token);

                var curDate = date11;
                while (curDate <= date22)
                {
                    // The contract is re-chosen only when none is held or the held one ended
                    // before the current day, so a day without a covering contract leaves it null
                    // and retries the next day.
                    if (gharardadNew == null || gharardadNew.DateFinishM < curDate.Date)

                        gharardadNew = ghList.FirstOrDefault(p =>
                            p.DateStartM <= curDate.Date && curDate.Date <= p.DateFinishM);

                    if (token.IsCancellationRequested)
                        return this;


                    var personnLeaveBusinessList =
                        _personLeaveBusiness.Where(p => p.PersonGuid == ClsPerson.Guid).ToList();
                    // SingleOrDefault throws if two entries match a day; that exception lands in
                    // the catch, leaving only the days processed so far.
                    var nebeKarierForThatDay = morakhasiList?.SingleOrDefault(d =>
                        d.WeekDayNumByEn == (int)curDate.DayOfWeek && d.IsNebeKarDaily);
                    // Always picks the pattern for DayOfWeek value 0, which is Sunday, whatever
                    // the current day is.
                    var nebeKarierForThatDayMarrFri =
                        morakhasiList?.SingleOrDefault(d =>
                            d.WeekDayNumByEn == 0 && d.IsNebeKarDaily);

                    // Matching uses exact equality, which works because curDate stays at midnight
                    // while the walk advances by whole days.
                    var att_TaradodDet =
                        listATT_TaradodDet?.SingleOrDefault(p => p.DateM == curDate);

                    var holidayDet = holidaysList.SingleOrDefault(p => p.DateM == curDate);

                    #region Shift

                    // A day missing from the dictionary yields a null shift list rather than an
                    // error.
                    shiftDetViewsDictionary.TryGetValue(curDate.Date, out var shiftList);

                    #endregion


                    var item =
                        TaradodFullDet.GetAsyncNew(ContextGuid, taradodSetting, curDate,
                            checkValidationVorodAndKHoroj,
                            personnLeaveBusinessList,
                            ClsPerson,
                            gharardadNew, nebeKarierForThatDay,
                            nebeKarierForThatDayMarrFri, att_TaradodDet, devicesList, logonPersonelsDictionary, holidayDet, shiftList,
                            token);

                    // Each day is awaited before the next starts, so days are built one after
                    // another.
                    var lItem = await item;

                    ListTaradodDets.Add(lItem);

                    curDate = curDate.AddDays(1);

                }

                if (token.IsCancellationRequested)
                    return this;

                ListTaradodDets = ListTaradodDets.OrderBy(q => q.DateM).ToList();
            }

            catch (Exception e)
            {
                // Errors are logged with an empty message and swallowed, so callers receive this
                // instance with whatever rows were added.
                Log.Error(e, "");

            }
            finally
            {
                // TrySetResult does not throw if the source was already completed, and it reports
                // true even after failure or cancellation.
                notifyCompleted?.TrySetResult(true);
            }

            return this;

        }



    }
}
