using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Attendance;
using PacketParser;
using PacketParser.Attendance;
using PacketParser.Entities.Attendance;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Dal.Device;
using TimeAttendanceDAL.Dal.Other;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.View.Taradod;

namespace TimeAttendanceDAL.Dal.Taradod
{
    /// <summary>
    /// One day of a person's attendance: the day's punches (and the next day's, for shifts that run past
    /// midnight), paired into entry/exit couples, measured against the day's shifts into presence, overtime,
    /// shortfall and the day's status. The other pieces split leave and mission spans by the shift
    /// (CalcTaradodAsyncNew), type the pairs (UpdateCoupleTypesAsync) and load the day (GetAsync).
    /// </summary>
    public partial class TaradodFullDet
    {
        /// <summary>The grid shows eight pairs a day (V1..V8, K1..K8); missing pairs are empty (00:00, Id 0).</summary>
        public const int CouplesShown = 8;

        private static readonly TimeSpan EndOfDay = new TimeSpan(23, 59, 59);

        private List<ShiftDetView> _shiftDetViewsNextDay;
        private CancellationTokenSource _calcStatusTaradodToken;
        private readonly SemaphoreSlim _calcStatusTaradodsemaphore = new SemaphoreSlim(1, 1);
        private TimeSpan? _hozor;
        private TimeSpan? _ezafeKar;
        private TimeSpan? _kasreKar;
        private CoupleTaradod[] _coupleTaradodCurrentDay;
        private CoupleTaradod[] _coupleTaradodNextDay;

        #region The day's inputs
        public string ContextGuid { get; set; }
        public DateTime DateM { get; set; }
        public GharardadNew Contract { get; set; }
        public Person PersonInfo { get; set; }
        public List<HardwareCodeCUSView> PersonHardwareCodes { get; set; }
        public List<AttPersonLeaveBusiness> PersonLeaves { get; set; }
        public TimeAttendanceSettings Setting { get; set; }
        public List<DeviceInfo> Devices { get; set; }
        public Holiday Holiday { get; set; }
        /// <summary>The day's daily leave, if any.</summary>
        public Morakhasidaily Morakhasi { get; set; }
        public Morakhasidaily MorakhasiNextDay { get; set; }
        public ATT_TaradodDet AttTaradodDet { get; set; }
        public List<ShiftDetView> ShiftDetViews { get; set; }

        private List<LogOnPersonel> _taradodsCurrentDay;
        private List<LogOnPersonel> _taradodsNextDay;

        /// <summary>The day's punches in time order; setting them forgets the pairs and the sums made from them.</summary>
        public List<LogOnPersonel> TaradodsCurrentDay
        {
            get => _taradodsCurrentDay;
            set { _taradodsCurrentDay = value; _coupleTaradodCurrentDay = null; ResetSums(); }
        }

        public List<LogOnPersonel> TaradodsNextDay
        {
            get => _taradodsNextDay;
            set { _taradodsNextDay = value; _coupleTaradodNextDay = null; }
        }

        /// <summary>Set when the next day's punches were changed here, so that a grid reloads that row.</summary>
        public bool ReloadNextRow { get; set; }
        #endregion

        #region The day's results
        public StatuseTaradodEnumType? TaradodStatus { get; set; } = StatuseTaradodEnumType.NotCalculate;
        public int KasreKarBeginShift { get; set; }
        public int KasreKarMidShift { get; set; }
        public int KasreKarEndShift { get; set; }
        public int EzafeKarBeginShift { get; set; }
        public int EzafeKarMidShift { get; set; }
        public int EzafeKarEndShift { get; set; }

        public string DateSh => Calendar.MiladiToCalture(DateM);
        public short DayofShMonth => (short)Calendar.GetDayOfDateSh(DateM);
        public string TatilRasmiToolTip => Holiday?.StRasmi == true ? Holiday.Description : null;

        /// <summary>Presence as hh:mm; overtime and shortfall as spans (the report's grid shows them
        /// through TimeSpanFormatter and sums their minutes), once calculated.</summary>
        public string Hozor => Time.IntToTime((int)(_hozor?.TotalMinutes ?? 0));
        public TimeSpan? EzafeKar => _ezafeKar;
        public TimeSpan? KasreKar => _kasreKar;
        public string TaradodStatusName { get; private set; }

        /// <summary>The minutes the day's shifts ask for, from entry to exit.</summary>
        public int SumShiftMinuts =>
            ShiftDetViews?.Sum(s => GetDuration(s.ClsShiftCoding.Vorod, s.ClsShiftCoding.Khoroj)) ?? 0;

        /// <summary>The minutes of presence that fell in the shifts' lunch windows.</summary>
        public int LunchTime => ShiftDetViews?.Sum(s => s.GetLunchMinutes(CoupleTaradodReadOnly)) ?? 0;
        #endregion

        #region Pairs
        /// <summary>The day's punches paired in time order: entry, exit, entry, exit ...; at least eight pairs.</summary>
        public CoupleTaradod[] CoupleTaradodCurrentDay =>
            _coupleTaradodCurrentDay ??= ToCouples(TaradodsCurrentDay, DateM);

        public CoupleTaradod[] CoupleTaradodNextDay =>
            _coupleTaradodNextDay ??= ToCouples(TaradodsNextDay, DateM.Date.AddDays(1));

        /// <summary>The day's pairs that hold a punch.</summary>
        public IEnumerable<CoupleTaradod> CoupleTaradodReadOnly =>
            CoupleTaradodCurrentDay.Where(c => c.Vtaradod.Id != 0 || c.Vtaradod.DateTimeLogM != default);

        public void ResetCoupleTaradodCurrentDay()
        {
            _coupleTaradodCurrentDay = null;
            ResetSums();
        }

        public void ResetCoupleTaradodNextDay() => _coupleTaradodNextDay = null;

        private void ResetSums()
        {
            _hozor = _ezafeKar = _kasreKar = null;
            TaradodStatus = StatuseTaradodEnumType.NotCalculate;
        }

        private CoupleTaradod[] ToCouples(List<LogOnPersonel> punches, DateTime day)
        {
            var ordered = punches?.OrderBy(p => p.DateTimeLogM).ToList() ?? new List<LogOnPersonel>();
            var couples = new List<CoupleTaradod>();
            for (int i = 0; i < ordered.Count; i += 2)
            {
                var couple = NewCouple(day);
                couple.Vtaradod = ordered[i];
                if (i + 1 < ordered.Count)
                    couple.Ktaradod = ordered[i + 1];
                couple.PersonNo = ordered[i].PersonNo;
                couple.DeviceId = ordered[i].DeviceId_;
                couples.Add(couple);
            }

            while (couples.Count < CouplesShown)
                couples.Add(NewCouple(day));
            return couples.ToArray();
        }

        private CoupleTaradod NewCouple(DateTime day) =>
            new CoupleTaradod(ContextGuid) { DateM = day.Date, PersonId = PersonInfo?.Id ?? 0 };

        /// <summary>A pair with both punches, its exit after its entry.</summary>
        private static bool IsComplete(CoupleTaradod c) =>
            c.Vtaradod != null && c.Ktaradod != null && c.Ktaradod.DateTimeLogM > c.Vtaradod.DateTimeLogM &&
            c.Vtaradod.DateTimeLogM != default;

        /// <summary>The shifts of the list that the pair overlaps.</summary>
        public static List<ShiftDetView> ShiftsOfCouple(CoupleTaradod couple, List<ShiftDetView> shifts) =>
            shifts?.Where(s => couple.Vtaradod.DateTimeLogM <= s.ClsShiftCoding.KhorojEnd &&
                               (couple.Ktaradod.DateTimeLogM == default ? couple.Vtaradod.DateTimeLogM : couple.Ktaradod.DateTimeLogM)
                               >= s.ClsShiftCoding.VorodStart).ToList();
        #endregion

        #region Durations
        /// <summary>Whole minutes from one time to a later one; zero when the second is not later.</summary>
        public static int GetDuration(DateTime from, DateTime to) =>
            to > from ? (int)(to - from).TotalMinutes : 0;

        /// <summary>
        /// The records that bound a leave or mission span inside the day: a record of the span's kind at each end
        /// where no punch of the day already stands, so the span's ends pair up with the day's punches.
        /// </summary>
        private List<LogOnPersonel> GetTaradodsVacationOrMissionNew(LogOnPersonel source, DateTime from, DateTime to)
        {
            var ret = new List<LogOnPersonel>();
            if (to <= from)
                return ret;
            foreach (var time in new[] { from, to })
            {
                if (TaradodsCurrentDay.Any(p => p.DateTimeLogM == time))
                    continue;
                ret.Add(new LogOnPersonel(ContextGuid)
                {
                    PersonId = source.PersonId,
                    PersonNo = source.PersonNo,
                    DeviceId_ = source.DeviceId_,
                    DeviceNo = source.DeviceNo,
                    DateTimeLogM = time,
                    IsVirtual = SavedTaradodEnumType.Virtual,
                    TypeTaradod = source.TypeTaradod,
                    TypeTaradodVacationOrMission = source.TypeTaradodVacationOrMission
                });
            }
            return ret;
        }

        /// <summary>
        /// A pair left open at the end of a shift that runs past midnight (its exit cut at 23:59:59) is closed at
        /// 23:59:59 and carried to the next day by an entry at 00:00:00; both are saved. The closing of an earlier
        /// calculation is removed first.
        /// </summary>
        private async Task CalcEnteghaliTaradodsAsync(CancellationToken token)
        {
            TaradodsCurrentDay ??= new List<LogOnPersonel>();
            await RemoveEnteghliTaradodsOfCurDateAsync(token);
            if (TaradodsCurrentDay.Count % 2 == 0 || Contract == null)
                return;

            var last = TaradodsCurrentDay.OrderBy(p => p.DateTimeLogM).Last();
            var shift = await Shifts.GetShiftAsync(ShiftDetViews, last.DateTimeLogM, token);
            if (shift == null || shift.ClsShiftCoding.Khoroj.TimeOfDay != EndOfDay)
                return;

            var exit = TransferRecord(last, DateM.Date.Add(EndOfDay), SavedTaradodEnumType.SenftajiRecord);
            var entry = TransferRecord(last, DateM.Date.AddDays(1), SavedTaradodEnumType.ImageRe);
            await exit.SaveAsync("TaradodFullDet.CalcEnteghaliTaradods", token);
            await entry.SaveAsync("TaradodFullDet.CalcEnteghaliTaradods2", token);
            TaradodsCurrentDay.Add(exit);
            TaradodsNextDay ??= new List<LogOnPersonel>();
            TaradodsNextDay.Insert(0, entry);
            ResetCoupleTaradodNextDay();
            ReloadNextRow = true;
        }

        private LogOnPersonel TransferRecord(LogOnPersonel source, DateTime time, SavedTaradodEnumType kind) =>
            new LogOnPersonel(ContextGuid)
            {
                PersonId = source.PersonId,
                PersonNo = source.PersonNo,
                DeviceId_ = source.DeviceId_,
                DeviceNo = source.DeviceNo,
                DateTimeLogM = time,
                IsVirtual = kind,
                TypeTaradod = source.TypeTaradod,
                TypeTaradodVacationOrMission = source.TypeTaradodVacationOrMission
            };
        #endregion

        #region Presence, overtime, shortfall, status
        /// <summary>The day's presence in minutes: the sum of its complete pairs.</summary>
        public Task<int> GetKarkardAsync(CancellationToken token = default)
        {
            _hozor ??= TimeSpan.FromMinutes(CoupleTaradodReadOnly.Where(IsComplete)
                .Sum(c => GetDuration(c.Vtaradod.DateTimeLogM, c.Ktaradod.DateTimeLogM)));
            return Task.FromResult((int)_hozor.Value.TotalMinutes);
        }

        /// <summary>
        /// The day's overtime in minutes: presence before the first shift's entry and after the last shift's exit;
        /// on a day without a shift all presence. A shift that counts no overtime gives none. The hand-typed
        /// overtime of the day is added.
        /// </summary>
        public async Task<int> GetEzafeKarAsync(CancellationToken token = default)
        {
            if (_ezafeKar != null)
                return (int)_ezafeKar.Value.TotalMinutes;

            EzafeKarBeginShift = EzafeKarMidShift = EzafeKarEndShift = 0;
            var pairs = CoupleTaradodReadOnly.Where(IsComplete).ToList();
            if (ShiftDetViews == null || ShiftDetViews.Count == 0)
                EzafeKarMidShift = await GetKarkardAsync(token);
            else if (!ShiftDetViews.Any(s => s.ClsShiftCoding.NotCalcEKForShift))
            {
                var vorod = ShiftDetViews.Min(s => s.ClsShiftCoding.Vorod);
                var khoroj = ShiftDetViews.Max(s => s.ClsShiftCoding.Khoroj);
                foreach (var c in pairs)
                {
                    EzafeKarBeginShift += GetDuration(c.Vtaradod.DateTimeLogM, Min(c.Ktaradod.DateTimeLogM, vorod));
                    EzafeKarEndShift += GetDuration(Max(c.Vtaradod.DateTimeLogM, khoroj), c.Ktaradod.DateTimeLogM);
                }
            }

            _ezafeKar = TimeSpan.FromMinutes(EzafeKarBeginShift + EzafeKarMidShift + EzafeKarEndShift +
                                             (AttTaradodDet?.EKTime ?? 0));
            return (int)_ezafeKar.Value.TotalMinutes;
        }

        /// <summary>
        /// The shortfall of a day's normal shifts, in minutes: a late entry past the entry tolerance counts from
        /// the shift's entry (begin), an early exit before the exit tolerance up to the shift's exit (end), and the
        /// gaps between pairs inside a shift (mid). Lunch is left to GetKasrKarAsync.
        /// </summary>
        private Task<int> CalKasrKarAsync(CancellationToken token)
        {
            KasreKarBeginShift = KasreKarMidShift = KasreKarEndShift = 0;
            var pairs = CoupleTaradodReadOnly.Where(IsComplete).ToList();
            foreach (var shift in ShiftDetViews)
            {
                var coding = shift.ClsShiftCoding;
                var inShift = pairs.Where(c => c.Vtaradod.DateTimeLogM < coding.Khoroj && c.Ktaradod.DateTimeLogM > coding.Vorod)
                    .ToList();
                if (inShift.Count == 0)
                {
                    KasreKarMidShift += GetDuration(coding.Vorod, coding.Khoroj);
                    continue;
                }

                var first = inShift[0].Vtaradod.DateTimeLogM;
                if (first > coding.VorodEnd)
                    KasreKarBeginShift += GetDuration(coding.Vorod, first);
                var last = inShift[inShift.Count - 1].Ktaradod.DateTimeLogM;
                if (last < coding.KhorojStart)
                    KasreKarEndShift += GetDuration(last, coding.Khoroj);
                for (int i = 1; i < inShift.Count; i++)
                    KasreKarMidShift += GetDuration(inShift[i - 1].Ktaradod.DateTimeLogM, inShift[i].Vtaradod.DateTimeLogM);
            }

            return Task.FromResult(KasreKarBeginShift + KasreKarMidShift + KasreKarEndShift);
        }

        /// <summary>
        /// The day's status: no contract; a daily leave; a holiday or a day without a shift (with or without
        /// presence); absence on a shift day without punches; else complete or incomplete entries and exits.
        /// </summary>
        private Task<StatuseTaradodEnumType> CalcStatuseTaradodAsync(CancellationToken token)
        {
            StatuseTaradodEnumType status;
            var punches = CoupleTaradodReadOnly.ToList();
            bool hasShift = ShiftDetViews?.Count > 0;
            if (Contract == null)
                status = StatuseTaradodEnumType.AdamGharardad;
            else if (Morakhasi is { Id: > 0 })
                status = StatuseTaradodEnumType.Morakhsi;
            else if (Holiday?.StRasmi == true)
                status = punches.Count == 0 ? StatuseTaradodEnumType.TatilRasmi : StatuseTaradodEnumType.TatilRasmiAndVOKHKamel;
            else if (!hasShift)
                status = DateM.DayOfWeek == DayOfWeek.Friday ? StatuseTaradodEnumType.Jomee : StatuseTaradodEnumType.Tatil;
            else if (punches.Count == 0)
                status = StatuseTaradodEnumType.Gheybat;
            else
                status = punches.All(IsComplete) ? StatuseTaradodEnumType.VOKHKamel : StatuseTaradodEnumType.VOKHNaghes;

            TaradodStatusName = PacketParser.Utilities.GetDisplay(status);
            return Task.FromResult(status);
        }

        /// <summary>
        /// Marks each pair whose exit is missing or not after its entry: its exit cell red and the incomplete
        /// status on the pair.
        /// </summary>
        public static void CheckValidationVorodAndKHoroj(CoupleTaradod[] couples, CancellationToken token)
        {
            if (couples == null)
                return;
            foreach (var c in couples)
            {
                if (token.IsCancellationRequested)
                    return;
                if (c?.Vtaradod == null || (c.Vtaradod.Id == 0 && c.Vtaradod.DateTimeLogM == default))
                    continue;
                c.StatuseTaradodLst.Remove(StatuseTaradodEnumType.VOKHNaghes);
                if (IsComplete(c))
                    c.ColorKh = Color.Empty;
                else
                {
                    c.ColorKh = Color.Red;
                    c.StatuseTaradodLst.Add(StatuseTaradodEnumType.VOKHNaghes);
                }
            }
        }

        /// <summary>
        /// The statuses of one pair against its shift: a late entry (past the entry tolerance), an early exit
        /// (before the exit tolerance), or no shift at all.
        /// </summary>
        public async Task CalcAllOfkarkardTypesAsync(CoupleTaradod couple, List<ShiftDetView> shifts, CancellationToken token)
        {
            couple.StatuseTaradodLst.Clear();
            var shift = await GetShiftAsync(couple, shifts, token);
            if (shift == null)
            {
                couple.StatuseTaradodLst.Add(StatuseTaradodEnumType.AdamShift);
                return;
            }

            var coding = shift.ClsShiftCoding;
            if (couple.Vtaradod.DateTimeLogM > coding.VorodEnd)
                couple.StatuseTaradodLst.Add(StatuseTaradodEnumType.ArrivalDelay);
            if (couple.Ktaradod.DateTimeLogM < coding.KhorojStart)
                couple.StatuseTaradodLst.Add(StatuseTaradodEnumType.ExitHurry);
            if (couple.StatuseTaradodLst.Count == 0)
                couple.StatuseTaradodLst.Add(StatuseTaradodEnumType.VOKHKamel);
        }

        /// <summary>
        /// On a day of daily leave the shifts ask for no presence: with the setting that counts overtime on such
        /// days, presence in them is overtime; else they count no overtime either.
        /// </summary>
        public static Task FixShiftCodingIfHasVacationAsync(string contextGuid, string caller, DateTime dateM, int personId,
            bool calcEkWhenHasVacationOrMission, int morakhasiId, List<ShiftDetView> shifts, CancellationToken token)
        {
            if (morakhasiId <= 0 || shifts == null)
                return Task.CompletedTask;
            foreach (var shift in shifts)
            {
                if (calcEkWhenHasVacationOrMission)
                    shift.ClsShiftCoding.TypeTaradodInShift = TypeTaradodInShiftEnum.EzafeKar;
                else
                    shift.ClsShiftCoding.NotCalcEKForShift = true;
            }

            return Task.CompletedTask;
        }
        #endregion

        #region The day as the grid, the report and the web client show it
        /// <summary>Night work runs from 22:00 to 06:00.</summary>
        private static readonly TimeSpan NightStart = new TimeSpan(22, 0, 0), NightEnd = new TimeSpan(6, 0, 0);

        public string FullName => PersonInfo?.FullName;
        public string FirstName => PersonInfo?.Name;
        public string Family => PersonInfo?.Family;
        public long CodeTafsil => PersonInfo?.CodeTafsil ?? 0;
        public string Dayofweek => Calendar.GetDayNameOfWeek(DateM);
        public string ShiftTime => string.Join(" , ",
            ShiftDetViews?.Select(s => s.ClsShiftCoding.StartShiftTime + "-" + s.ClsShiftCoding.EndShiftTime) ?? Enumerable.Empty<string>());
        public int DetailStatusTypeTaradod => (int)TaradodStatus.GetValueOrDefault();
        public string MorakhasiToolTip => Morakhasi == null ? null : (Morakhasi.TypeMorakhasiName + " " + Morakhasi.Desc).Trim();

        /// <summary>A day under a contract can have its punches edited.</summary>
        public bool CanEditV => Contract != null;
        public bool CanEditK => Contract != null;

        /// <summary>The minutes of the day's leave and mission spans (their records' Duration), by hour.</summary>
        public string MorSaatiTime => Time.IntToTime(SpanMinutes(TypeTaradodEnumType.Vacation));
        public string MissionTime => Time.IntToTime(SpanMinutes(TypeTaradodEnumType.Mission) + SpanMinutes(TypeTaradodEnumType.HourlyMission));

        internal int SpanMinutes(TypeTaradodEnumType type) =>
            TaradodsCurrentDay?.Where(p => p.TypeTaradodVacationOrMission == type).Sum(p => p.Duration) ?? 0;

        /// <summary>The late entry penalty of the shifts that charge one, on a day that began late.</summary>
        public int JarimeRoz => KasreKarBeginShift > 0
            ? ShiftDetViews?.Where(s => s.ClsShiftCoding.ChkJarime).Sum(s => s.ClsShiftCoding.JarimeV) ?? 0
            : 0;

        /// <summary>Overtime green and shortfall red, once worked out.</summary>
        public Color ColorEk => _ezafeKar?.TotalMinutes > 0 ? Color.Green : Color.Empty;
        public Color GetColorKk() => _kasreKar?.TotalMinutes > 0 ? Color.Red : Color.Empty;

        /// <summary>The duty the day's shifts ask for: their minutes less their lunch.</summary>
        public int GetSumMoazafiMinutes() => SumShiftMinuts - (ShiftDetViews?.Sum(s => s.GetShiftLunchMinutes) ?? 0);

        public async Task<string> GetHozorTimeAsync(CancellationToken token = default) => Time.IntToTime(await GetKarkardAsync(token));
        public async Task<string> GetEkTimeAsync(CancellationToken token = default) => Time.IntToTime(await GetEzafeKarAsync(token));
        public async Task<string> GetKkTimeAsync(CancellationToken token = default) => Time.IntToTime(await GetKasrKarAsync(token));
        public async Task<string> GetGheybatTimeAsync(CancellationToken token = default) => Time.IntToTime(await GetGheybatMinAsync(token));

        /// <summary>Absence: the duty of a day missed, and the hand-typed absence.</summary>
        public async Task<int> GetGheybatMinAsync(CancellationToken token = default) =>
            (await GetStatuseTaradodAsync(token) == StatuseTaradodEnumType.Gheybat ? GetSumMoazafiMinutes() : 0) +
            (AttTaradodDet?.AbsentTime ?? 0);

        /// <summary>Presence on a Friday, and the hand-typed Friday work.</summary>
        public async Task<int> GetOnFriDayWorkKarkardAsync(CancellationToken token = default) =>
            (DateM.DayOfWeek == DayOfWeek.Friday ? await GetKarkardAsync(token) : 0) + (AttTaradodDet?.FridayTime ?? 0);

        /// <summary>Presence on an official holiday, and the hand-typed holiday work.</summary>
        public async Task<int> GetOnTatilWorkKarkardAsync(CancellationToken token = default) =>
            (Holiday?.StRasmi == true ? await GetKarkardAsync(token) : 0) + (AttTaradodDet?.TatilTime ?? 0);

        /// <summary>Presence from 22:00 to 06:00, and the hand-typed night work.</summary>
        public Task<int> GetNightWorkKarkardAsync(CancellationToken token = default)
        {
            int night = 0;
            foreach (var c in CoupleTaradodReadOnly.Where(IsComplete))
            {
                var day = c.Vtaradod.DateTimeLogM.Date;
                night += Overlap(c, day.AddDays(-1).Add(NightStart), day.Add(NightEnd)) + Overlap(c, day.Add(NightStart), day.AddDays(1).Add(NightEnd));
            }
            return Task.FromResult(night + (AttTaradodDet?.NightTime ?? 0));
        }

        /// <summary>Presence in the day's first, second and third shift (rotating shift work), and the hand-typed one.</summary>
        public Task<int> GetShiftWorkKarkard1Aaync(CancellationToken token = default) => Task.FromResult(ShiftWork(0) + (AttTaradodDet?.ShiftTime1 ?? 0));
        public Task<int> GetShiftWorkKarkard2Async(CancellationToken token = default) => Task.FromResult(ShiftWork(1) + (AttTaradodDet?.ShiftTime2 ?? 0));
        public Task<int> GetShiftWorkKarkard3Async(CancellationToken token = default) => Task.FromResult(ShiftWork(2) + (AttTaradodDet?.ShiftTime3 ?? 0));

        private int ShiftWork(int index)
        {
            if (ShiftDetViews == null || ShiftDetViews.Count <= index)
                return 0;
            var coding = ShiftDetViews[index].ClsShiftCoding;
            return CoupleTaradodReadOnly.Where(IsComplete).Sum(c => Overlap(c, coding.Vorod, coding.Khoroj));
        }

        private static int Overlap(CoupleTaradod c, DateTime from, DateTime to) =>
            GetDuration(Max(c.Vtaradod.DateTimeLogM, from), Min(c.Ktaradod.DateTimeLogM, to));

        /// <summary>The hand-typed minutes of the day (ATT_TaradodDet), as time, with the colour that marks them.</summary>
        public string ManulaEzafeKarTime => Time.IntToTime(AttTaradodDet?.EKTime ?? 0);
        public string ManulaKasreKarTime => Time.IntToTime(AttTaradodDet?.KKTime ?? 0);
        public string ManulaMissionTime => Time.IntToTime(AttTaradodDet?.MissionTime ?? 0);
        public string ManulaVacationTime => Time.IntToTime(AttTaradodDet?.VacationTime ?? 0);
        public string ManulaFridayTime => Time.IntToTime(AttTaradodDet?.FridayTime ?? 0);
        public string ManulaShiftTime1 => Time.IntToTime(AttTaradodDet?.ShiftTime1 ?? 0);
        public string ManulaShiftTime2 => Time.IntToTime(AttTaradodDet?.ShiftTime2 ?? 0);
        public string ManulaShiftTime3 => Time.IntToTime(AttTaradodDet?.ShiftTime3 ?? 0);
        public string ManulaAbsentTime => Time.IntToTime(AttTaradodDet?.AbsentTime ?? 0);
        public string ManulaNightTime => Time.IntToTime(AttTaradodDet?.NightTime ?? 0);
        public Color ColorManulaEzafeKar => Manual(AttTaradodDet?.EKTime);
        public Color ColorManulaKasreKarTime => Manual(AttTaradodDet?.KKTime);
        public Color ColorManulaMissionTime => Manual(AttTaradodDet?.MissionTime);
        public Color ColorManulaVacationTime => Manual(AttTaradodDet?.VacationTime);
        public Color ColorManulaFridayTime => Manual(AttTaradodDet?.FridayTime);
        public Color ColorManulaShiftTime1 => Manual(AttTaradodDet?.ShiftTime1);
        public Color ColorManulaShiftTime2 => Manual(AttTaradodDet?.ShiftTime2);
        public Color ColorManulaShiftTime3 => Manual(AttTaradodDet?.ShiftTime3);
        public Color ColorManulaAbsentTime => Manual(AttTaradodDet?.AbsentTime);
        public Color ColorManulaNightTime => Manual(AttTaradodDet?.NightTime);

        private static Color Manual(int? minutes) => minutes.GetValueOrDefault() != 0 ? Color.Orange : Color.Empty;
        #endregion

        /// <summary>The month's day: the day's view built from what GenerateAllTaradodAsync loaded for the month.</summary>
        public static Task<TaradodFullDetView> GetAsyncNew(string contextGuid, TimeAttendanceSettings setting, DateTime currentDate,
            bool checkValidationVorodAndKHoroj, List<AttPersonLeaveBusiness> personLeaves, Person person, GharardadNew contract,
            Morakhasidaily morakhasiCurrentDate, Morakhasidaily morakhasiNextDate, ATT_TaradodDet attTaradodDet,
            List<DeviceInfo> devices, Dictionary<DateTime, List<LogOnPersonel>> logonPersonels, Holiday holiday,
            List<ShiftDetView> shifts, CancellationToken token) =>
            GetAsync(contextGuid, currentDate, person, devices, logonPersonels, contract, morakhasiCurrentDate, morakhasiNextDate,
                attTaradodDet, checkValidationVorodAndKHoroj, personLeaves, holiday, shifts ?? new List<ShiftDetView>(), setting, token);

        private static DateTime Min(DateTime a, DateTime b) => a < b ? a : b;
        private static DateTime Max(DateTime a, DateTime b) => a > b ? a : b;
    }
}
