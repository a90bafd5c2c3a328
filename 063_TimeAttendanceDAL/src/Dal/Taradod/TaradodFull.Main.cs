using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Attendance;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Settings;

namespace TimeAttendanceDAL.Dal.Taradod
{
    /// <summary>
    /// A person's attendance over a range of days (a month): one day view per day, built by
    /// GenerateAllTaradodAsync from the range's punches and shifts, and the range's sums.
    /// </summary>
    public partial class TaradodFull
    {
        private DateTime _date1;
        private DateTime _date2;

        public string ContextGuid { get; set; }
        public Person ClsPerson { get; set; }
        public string Year { get; set; }
        public string Month { get; set; }
        public List<TaradodFullDetView> ListTaradodDets { get; set; } = new List<TaradodFullDetView>();

        public DateTime DateMin => _date1;
        public DateTime DateMax => _date2;
        public int PersonId => ClsPerson?.Id ?? 0;
        public string FullName => ClsPerson?.FullName;

        #region The range's sums (FillTaradodFullPropertysAsync)
        /// <summary>Days with a shift, and the shifts' minutes.</summary>
        public int Countshift { get; private set; }
        public int Sumshift { get; private set; }
        public string SumShiftTime => Time.IntToTime(Sumshift);
        /// <summary>Days with presence, and the presence minutes.</summary>
        public int CountKarkerd { get; private set; }
        public int SumKarkerd { get; private set; }
        public int SumEzafekar { get; private set; }
        public int SumKasrkar { get; private set; }
        public int CountGheybat { get; private set; }
        public int CountNaghes { get; private set; }
        /// <summary>Holidays, Fridays and days without a shift.</summary>
        public int CountTatil { get; private set; }
        /// <summary>Days of daily leave, paid and unpaid.</summary>
        public int CountMorakhasiWithSalary { get; private set; }
        public int CountMorakhasiNotSalary { get; private set; }
        /// <summary>Days with leave, daily or by the hour.</summary>
        public int CountMorakhasi { get; private set; }
        /// <summary>Days of daily mission.</summary>
        public int MissionDaily { get; private set; }
        /// <summary>Paid days: the range's days less absences and unpaid leave.</summary>
        public int CountWorkdayHoghogh { get; private set; }
        /// <summary>The duty minutes of the days worked.</summary>
        public int SumMoazzafi { get; private set; }
        /// <summary>Minutes of leave and mission by the hour, of night, Friday, holiday and rotating shift work.</summary>
        public int SumWorkVacation { get; private set; }
        public int SumWorkMission { get; private set; }
        public int SumWorkNightWork { get; private set; }
        public int SumFriDayWork { get; private set; }
        public int SumTatilDayWork { get; private set; }
        public int SumNobatKari1 { get; private set; }
        public int SumNobatKari2 { get; private set; }
        public int SumNobatKari3 { get; private set; }
        #endregion

        public static async Task<TaradodFull> CreateAsync(string contextGuid, DateTime date1, DateTime date2, Person person,
            TaskCompletionSource<bool> notifyCompleted = null, bool checkValidationVorodAndKHoroj = false,
            CancellationToken token = default)
        {
            var ret = new TaradodFull { ContextGuid = contextGuid };
            await ret.GenerateAllTaradodAsync(date1, date2, person, checkValidationVorodAndKHoroj, token, notifyCompleted);
            await ret.FillTaradodFullPropertysAsync(token);
            return ret;
        }

        /// <summary>Adds up the days' presence, overtime, shortfall and statuses into the range's sums.</summary>
        public async Task FillTaradodFullPropertysAsync(CancellationToken token = default)
        {
            Countshift = Sumshift = CountKarkerd = SumKarkerd = SumEzafekar = SumKasrkar = 0;
            CountGheybat = CountNaghes = CountTatil = CountMorakhasiWithSalary = CountMorakhasiNotSalary = 0;
            CountMorakhasi = MissionDaily = SumMoazzafi = SumWorkVacation = SumWorkMission = SumWorkNightWork = 0;
            SumFriDayWork = SumTatilDayWork = SumNobatKari1 = SumNobatKari2 = SumNobatKari3 = 0;
            GheybatMin = SumKasrkarBegin = SumKasrkarEnd = 0;
            CountMorakhasiEstelaji = 0;
            var current = 0;
            foreach (var day in ListTaradodDets)
            {
                if (token.IsCancellationRequested)
                    return;
                if (OnProcced != null)
                    await OnProcced(this, new PacketParser.EventArgs.PercenteCompletedEventArgs(ListTaradodDets.Count, ++current, "", token));
                if (day.ShiftDetViews?.Count > 0)
                {
                    Countshift++;
                    Sumshift += day.SumShiftMinuts;
                }

                var karkard = await day.GetKarkardAsync(token);
                if (karkard > 0)
                    CountKarkerd++;
                SumKarkerd += karkard;
                SumEzafekar += await day.GetEzafeKarAsync(token);
                SumKasrkar += await day.GetKasrKarAsync(token);
                SumKasrkarBegin += day.KasreKarBeginShift;
                SumKasrkarEnd += day.KasreKarEndShift;
                GheybatMin += await day.GetGheybatMinAsync(token);
                if (karkard > 0 && day.SumShiftMinuts > 0)
                    SumMoazzafi += day.GetSumMoazafiMinutes();
                var vacation = day.SpanMinutes(TypeTaradodEnumType.Vacation);
                SumWorkVacation += vacation + (day.AttTaradodDet?.VacationTime ?? 0);
                SumWorkMission += day.SpanMinutes(TypeTaradodEnumType.Mission) + day.SpanMinutes(TypeTaradodEnumType.HourlyMission) +
                                  (day.AttTaradodDet?.MissionTime ?? 0);
                SumWorkNightWork += await day.GetNightWorkKarkardAsync(token);
                SumFriDayWork += await day.GetOnFriDayWorkKarkardAsync(token);
                SumTatilDayWork += await day.GetOnTatilWorkKarkardAsync(token);
                SumNobatKari1 += await day.GetShiftWorkKarkard1Aaync(token);
                SumNobatKari2 += await day.GetShiftWorkKarkard2Async(token);
                SumNobatKari3 += await day.GetShiftWorkKarkard3Async(token);
                var status = await day.GetStatuseTaradodAsync(token);
                if (vacation > 0 || status == StatuseTaradodEnumType.Morakhsi)
                    CountMorakhasi++;
                if (status == StatuseTaradodEnumType.MorakhasiEstelaji)
                    CountMorakhasiEstelaji++;
                switch (status)
                {
                    case StatuseTaradodEnumType.Gheybat:
                        CountGheybat++;
                        break;
                    case StatuseTaradodEnumType.VOKHNaghes:
                        CountNaghes++;
                        break;
                    case StatuseTaradodEnumType.Tatil:
                    case StatuseTaradodEnumType.TatilRasmi:
                    case StatuseTaradodEnumType.TatilRasmiAndVOKHKamel:
                    case StatuseTaradodEnumType.Jomee:
                    case StatuseTaradodEnumType.TatilHafteghi:
                        CountTatil++;
                        break;
                    case StatuseTaradodEnumType.Morakhsi:
                        if (day.Morakhasi.HasHoghogh) CountMorakhasiWithSalary++;
                        else CountMorakhasiNotSalary++;
                        break;
                    case StatuseTaradodEnumType.Mission:
                        MissionDaily++;
                        break;
                }
            }

            CountWorkdayHoghogh = ListTaradodDets.Count - CountGheybat - CountMorakhasiNotSalary;
        }

        /// <summary>The punches of the range by day, each day's in time order; days without punches are left out.</summary>
        private static Dictionary<DateTime, List<LogOnPersonel>> GetLogonPersonelsDictionary(DateTime from, DateTime to,
            List<LogOnPersonel> logs) =>
            (logs ?? new List<LogOnPersonel>()).Where(p => p.DateTimeLogM >= from && p.DateTimeLogM <= to)
            .GroupBy(p => p.DateTimeLogM.Date)
            .ToDictionary(g => g.Key, g => g.OrderBy(p => p.DateTimeLogM).ToList());

        /// <summary>
        /// The shifts of each day of the range under the contract that covers it (the given one first), as the day's
        /// shift list (yesterday's overnight tail included); a day without a contract has none.
        /// </summary>
        private async Task<Dictionary<DateTime, List<ShiftDetView>>> GetShiftDetViewsDictionary(DateTime from, DateTime to,
            TimeAttendanceSettings setting, List<Morakhasidaily> morakhasiList, GharardadNew contract, CancellationToken token)
        {
            var ret = new Dictionary<DateTime, List<ShiftDetView>>();
            if (contract == null)
                return ret;
            for (var day = from.Date; day <= to.Date; day = day.AddDays(1))
            {
                if (token.IsCancellationRequested)
                    break;
                if (day < contract.DateStartM.Date || day > contract.DateFinishM.Date)
                    continue;
                var shifts = await ShiftDetView.GetShiftDetViewListAsync(ContextGuid, day, contract.ID, ClsPerson.Id, token);
                var leave = morakhasiList?.FirstOrDefault(m => m.DateFrom.Date == day && m.Id > 0);
                await TaradodFullDet.FixShiftCodingIfHasVacationAsync(ContextGuid, nameof(GetShiftDetViewsDictionary), day,
                    ClsPerson.Id, setting.CalcEkWhenHasVacationOrMission, leave?.Id ?? 0, shifts, token);
                ret[day] = shifts;
            }

            return ret;
        }

        public void Dispose()
        {
            foreach (var day in ListTaradodDets)
                day?.Dispose();
        }
    }
}
