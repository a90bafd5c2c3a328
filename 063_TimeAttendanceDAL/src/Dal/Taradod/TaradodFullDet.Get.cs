/*
 * Builds a TaradodFullDetView for one person on one day. It gathers the contract, leaves, the
 * daily leave record (Morakhasi), the stored attendance detail, device logs for that day and the
 * next, the holiday and the shift details, then runs the view's calculations. The three overloads
 * differ only in where the data comes from: shared per-date dictionaries, direct data-layer
 * queries, or pre-loaded lists filtered in memory. Each then runs the same sequence: optional
 * shift-coding fix for a vacation, CalcTaradodAsyncNew, optional entry/exit validation on
 * CoupleTaradodCurrentDay, and finally CalcEk_Kk_DataAsync. Cancellation exceptions are rethrown
 * unlogged, while any other exception is logged through Serilog and rethrown.
 */
using EntityCache.Business.Attendance;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Settings;

namespace TimeAttendanceDAL.Dal.Taradod
{
  public partial class TaradodFullDet
    {
        /// <summary>
        /// Batch overload fed by a dictionary of logs keyed by calendar date that the caller shares
        /// across calls. After calculating, it writes the view's current-day and next-day log lists
        /// back into that dictionary, so a later call for the next date reads the lists as they
        /// stand after this call's CalcTaradodAsyncNew.
        /// </summary>
        public static async Task<TaradodFullDetView> GetAsync(string contextGuid, DateTime currentDate, Person person, List<DeviceInfo> allDeviceInfo, Dictionary<DateTime, List<LogOnPersonel>> allLogonPersonels, GharardadNew pClsGharardad, Morakhasidaily morakhasidailyCurrentDate, Morakhasidaily morakhasidailyNextDate, ATT_TaradodDet aTT_TaradodDetCurrentDate, bool checkValidationVorodAndKHoroj, IEnumerable<AttPersonLeaveBusiness> AllPersonLeaveBusiness, Holiday holidayCurrentDay, List<ShiftDetView> shiftDetViewsCurrentDate, TimeAttendanceSettings setting, CancellationToken token)
        {
        try
        {
            // TryGetValue leaves the variable null when the date key is absent, and the ?. calls
            // in the initializer then turn that into a null log list instead of an empty one.
            allLogonPersonels.TryGetValue(currentDate.Date, out var allLogonPersonelI);
            allLogonPersonels.TryGetValue(currentDate.Date.AddDays(1), out var allLogonPersonelNextDay);

            var hardwareCodeCUSView = await person.GetHardWareCodesAsync(token);

            // The property pattern is true only when the record is non-null and its Id is
            // positive, so no daily leave means no shift-coding fix in this overload.
            if (morakhasidailyCurrentDate is { Id: > 0 })
            {
              await FixShiftCodingIfHasVacationAsync(contextGuid, nameof(GetAsync), currentDate, person.Id, setting.CalcEkWhenHasVacationOrMission, morakhasidailyCurrentDate.Id, shiftDetViewsCurrentDate, token);
            }


            // A missing stored detail is replaced with a new ATT_TaradodDet bound to the same
            // context, so AttTaradodDet is never null here. Logs are sorted by DateTimeLogM before
            // calculation.
            var item = new TaradodFullDetView
          {
            Devices = allDeviceInfo,
            Setting = setting,
            ContextGuid = contextGuid,
            DateM = currentDate,
            Contract = pClsGharardad,
            PersonInfo = person,
            PersonHardwareCodes = hardwareCodeCUSView?.ToList(),

            PersonLeaves = AllPersonLeaveBusiness.Where(p => p.PersonGuid == person.Guid).ToList(),

            Morakhasi = morakhasidailyCurrentDate,
            MorakhasiNextDay = morakhasidailyNextDate,

            AttTaradodDet = aTT_TaradodDetCurrentDate ?? new ATT_TaradodDet(contextGuid),
            TaradodsCurrentDay = allLogonPersonelI?.OrderBy(p => p.DateTimeLogM).ToList(),
            TaradodsNextDay = allLogonPersonelNextDay?.OrderBy(p => p.DateTimeLogM).ToList()
            };


          item.Holiday = holidayCurrentDay;
            item.ShiftDetViews = shiftDetViewsCurrentDate;

            // Must run before the write-back below, because the lists stored in the dictionary are
            // the view's lists after this step.
            await item.CalcTaradodAsyncNew(token);

            // Dictionary.Add throws on an existing key, so the entry is removed first. Remove on a
            // missing key simply returns false. If the view's list is null, null is stored under
            // the date.
            allLogonPersonels.Remove(currentDate.Date);
            allLogonPersonels.Add(currentDate.Date, item.TaradodsCurrentDay);

            // Same replace pattern for the next day, e.g. currentDate 10 March stores its next-day
            // list under 11 March.
            allLogonPersonels.Remove(currentDate.Date.AddDays(1));
            allLogonPersonels.Add(currentDate.Date.AddDays(1), item.TaradodsNextDay);



            // Runs after CalcTaradodAsyncNew, on the pairs the view exposes as
            // CoupleTaradodCurrentDay.
            if (checkValidationVorodAndKHoroj)
              CheckValidationVorodAndKHoroj(item.CoupleTaradodCurrentDay, token);

            await item.CalcEk_Kk_DataAsync(token);

            return item;
          }
          catch (OperationCanceledException)
          {
            // This catch comes before the general one, so a cancellation propagates without being
            // logged as an error.
            throw; // important!
          }
          catch (Exception ex)
          {
            Serilog.Log.Error(ex, "");
            throw;
          }
    
  }

    /// <summary>
    /// Self-loading overload that queries every source by contextGuid. If the token is cancelled
    /// between steps, it returns the partly filled view instead of throwing.
    /// </summary>
    public static async Task<TaradodFullDetView> GetAsync(string contextGuid, Person person, DateTime date, GharardadNew pClsGharardad, List<DeviceInfo> devices, bool checkValidationVorodAndKHoroj, CancellationToken token)
    {
      try
      {
        var result = new TaradodFullDetView();

        if (token.IsCancellationRequested)
          return result;

        result.Devices = devices;
        // Settings are loaded per call. CalcEkWhenHasVacationOrMission is read from them further
        // down.
        result.Setting = await TimeAttendanceDAL.Settings.TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(contextGuid, token);

        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine($"method TaradodFullDet in {DateTime.Now}");


        result.ContextGuid = contextGuid;
        result.DateM = date;

        result.Contract = pClsGharardad;
        result.PersonInfo = person;

        if (token.IsCancellationRequested)
          return result;

        // This fetch is passed CancellationToken.None, so it cannot be interrupted. The token is
        // checked only once it completes.
        var allPersonLeavesX = await AttPersonLeaveBusiness.GetAllAsync(result.ContextGuid, CancellationToken.None);

        if (token.IsCancellationRequested)
          return result;

        var allPersonLeaves = allPersonLeavesX.Where(p => p.DateFrom != null && p.DateFrom <= date && p.DateTo >= date.Date && p.PersonGuid == person.Guid).OrderByDescending(p => p.DateFrom).ToList();
        // Keeps all of the person's leaves, whatever their dates.
        var personLeaves = allPersonLeavesX.Where(p => p.PersonGuid == person.Guid).ToList();

        result.PersonLeaves = personLeaves;

        if (token.IsCancellationRequested)
          return result;

        result.Morakhasi = await Morakhasidaily.GetAsync(contextGuid, date, person.Id, token);

        if (token.IsCancellationRequested)
          return result;

        result.AttTaradodDet = await ATT_TaradodDet.GetAsync(contextGuid, person.Id, result.DateM, token);

        if (token.IsCancellationRequested)
          return result;

        result.TaradodsCurrentDay = await LogOnPersonel.GetAllByPersonIdAsync(contextGuid, person.Id, result.DateM, token);

        if (token.IsCancellationRequested)
          return result;

        // Logs for the following day are loaded as well, alongside the current day's.
        result.TaradodsNextDay = await LogOnPersonel.GetAllByPersonIdAsync(contextGuid, person.Id, date.AddDays(1), token);

        if (token.IsCancellationRequested)
          return result;

        result.Holiday = await TimeAttendanceDAL.Dal.Other.Holiday.GetAsync(contextGuid, date, token);

        if (token.IsCancellationRequested)
          return result;

        // Without a contract, ShiftDetViews is not loaded and the vacation fix is skipped, yet the
        // calculations still run.
        if (pClsGharardad is not null)
        {
          result.ShiftDetViews = await TimeAttendanceDAL.Dal.DALNENORShift.ShiftDetView.GetShiftDetViewListAsync(contextGuid, result.DateM, pClsGharardad.ID, person.Id, token);

          if (token.IsCancellationRequested)
            return result;

          // When there is no daily leave, 0 is passed as its Id, so unlike the batch overload this
          // call is made even without a vacation.
          await FixShiftCodingIfHasVacationAsync(contextGuid, "GetAsync_", result.DateM, person.Id, result.Setting.CalcEkWhenHasVacationOrMission, result.Morakhasi?.Id ?? 0, result.ShiftDetViews, token);
        }

        if (token.IsCancellationRequested)
          return result;

        await result.CalcTaradodAsyncNew(token);

        if (checkValidationVorodAndKHoroj)
        {
          CheckValidationVorodAndKHoroj(result.CoupleTaradodCurrentDay, token);
        }

        await result.CalcEk_Kk_DataAsync(token);

        return result;
      }
      catch (OperationCanceledException)
      {
        throw; // important!
      }
      catch (Exception ex)
      {
        Serilog.Log.Error(ex, "");
        throw;
      }
    }

    /// <summary>
    /// In-memory overload that filters lists the caller has already loaded, with no data-layer
    /// reads apart from whatever the fix and calculation steps do themselves.
    /// </summary>
    public static async Task<TaradodFullDetView> GetAsync(string contextGuid, DateTime date, GharardadNew pClsGharardad, Person person,  List<DeviceInfo> allDeviceInfo, List<ATT_TaradodDet> allTaradodDets, List<AttPersonLeaveBusiness> allPersonLeaves, List<Morakhasidaily> allMorakhasidailies, List<LogOnPersonel> allLogs, List<TimeAttendanceDAL.Dal.DALNENORShift.ShiftDetView> shiftDetViewsPerson, Holiday holiday, bool checkValidationVorodAndKHoroj,TimeAttendanceDAL.Settings.TimeAttendanceSettings settings, CancellationToken token)
    {
      try
      {
        var result = new TaradodFullDetView();

        if (token.IsCancellationRequested)
          return result;

        result.Devices = allDeviceInfo;
        result.Setting = settings;

        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.AppendLine($"method TaradodFullDet in {DateTime.Now}");


        result.ContextGuid = contextGuid;
        result.DateM = date;

        result.Contract = pClsGharardad;
        result.PersonInfo = person;


        // زیاد مهم نیست
        result.PersonLeaves = allPersonLeaves.Where(p => p.PersonGuid == person.Guid).ToList();

        if (token.IsCancellationRequested)
          return result;

        // Matches only records whose DateFrom equals the calendar date. When several match, the
        // highest Id wins because of the descending sort.
        result.Morakhasi = allMorakhasidailies.OrderByDescending(m => m.Id).FirstOrDefault(m => m.PersonId == person.Id && m.DateFrom == date.Date);

        if (token.IsCancellationRequested)
          return result;

        // Takes the first stored detail for this person whose date matches, ignoring the time of
        // day.
        result.AttTaradodDet = allTaradodDets.FirstOrDefault(m => m.IdPerson == person.Id && m.DateM.Date == date.Date);

        if (token.IsCancellationRequested)
          return result;

        // Matches on day-of-month only, not on month, year or person. For a date of 5 March, any
        // log dated the 5th of another month that is present in allLogs is included too.
        result.TaradodsCurrentDay = allLogs.Where(m => m.DateTimeLogM.Day == date.Day).OrderBy(p => p.DateTimeLogM).ToList();

        if (token.IsCancellationRequested)
          return result;

        // AddDays(1) handles month ends, e.g. 31 January gives day 1, so logs dated the 1st are
        // taken as the next day.
        result.TaradodsNextDay = allLogs.Where(m => m.DateTimeLogM.Day == date.AddDays(1).Day).OrderBy(p => p.DateTimeLogM).ToList();

        if (token.IsCancellationRequested)
          return result;

        result.Holiday = holiday;

        if (token.IsCancellationRequested)
          return result;

        if (pClsGharardad is not null)
        {
          // The caller's shift list is attached as is, and it is only used when a contract is
          // present.
          result.ShiftDetViews = shiftDetViewsPerson;

          if (token.IsCancellationRequested)
            return result;

          // Same vacation fix as the self-loading overload, but labelled with nameof(GetAsync)
          // rather than "GetAsync_".
          await FixShiftCodingIfHasVacationAsync(contextGuid, nameof(GetAsync), result.DateM, person.Id, result.Setting.CalcEkWhenHasVacationOrMission, result.Morakhasi?.Id ?? 0, result.ShiftDetViews, token);
        }

        if (token.IsCancellationRequested)
          return result;

        await result.CalcTaradodAsyncNew(token);

        if (checkValidationVorodAndKHoroj)
        {
          CheckValidationVorodAndKHoroj(result.CoupleTaradodCurrentDay, token);
        }

        await result.CalcEk_Kk_DataAsync(token);

        return result;
      }
      catch (OperationCanceledException)
      {
        throw; // important!
      }
      catch (Exception ex)
      {
        Serilog.Log.Error(ex, "");
        throw;
      }
    }

  }
}
