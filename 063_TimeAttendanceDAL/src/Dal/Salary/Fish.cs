using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities.Attendance;
using Serilog;
using SmartAssembly.Attributes;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.Taradod;
using TimeAttendanceDAL.Settings;
using static TimeAttendanceDAL.Enums.EnumsHoghogh;

namespace TimeAttendanceDAL.Dal.Salary
{
    /// <summary>
    /// A person's pay slip for one period (table Fish): the month's attendance in minutes and days with
    /// the contract's rate for each, and the slip's lines (JsonFishDet, FishDetJson: additions on the
    /// credit side, deductions on the debit side). The money of each kind of time is its minutes times
    /// the hourly rate / 60 (days times the daily rate); the net pay is the worked pay, plus the
    /// additions, less the deductions. The person and the loaders are in Fish.Repo.cs.
    /// </summary>
    [Serializable]
    [DoNotPruneType]
    public partial class Fish
    {
        private List<FishDetJson> _listFishDet;
        private GharardadNew _clsGharardad;

        public string ContextGuid { get; set; }
        public int Id { get; set; }
        public int PersonId { get; set; }
        public int GharardadId { get; set; }
        public int FishNo { get; set; }
        /// <summary>The slip's issue date.</summary>
        public DateTime DateM { get; set; } = DateTime.Now;
        public DateTime DateStartM { get; set; }
        public DateTime DateEndM { get; set; }
        public string DateStartSh => Calendar.MiladiToCalture(DateStartM);
        public string DateEndSh => Calendar.MiladiToCalture(DateEndM);
        public string Description { get; set; } = "";
        /// <summary>The pay basis (EnumkarkardSt: monthly, daily, hourly).</summary>
        public short St { get; set; } = (short)EnumkarkardSt.Monthly;
        public short VacationST { get; set; }
        /// <summary>1 marks a locked slip.</summary>
        public short EditST { get; set; }
        public short IsPrint { get; set; }
        /// <summary>The user who issued the slip.</summary>
        public short UserId { get; set; }

        public int KarkerdMin { get; set; }
        public decimal KarkerdPrice { get; set; }
        /// <summary>The minutes of work paid by the hour (an hourly slip's worked time).</summary>
        public int MoazafiMin { get; set; }
        public int EzafeMin { get; set; }
        public decimal EzafePrice { get; set; }
        public int EzafeMin1 { get; set; }
        public decimal EzafePrice1 { get; set; }
        public int EzafeMin2 { get; set; }
        public decimal EzafePrice2 { get; set; }
        public int EzafeMin3 { get; set; }
        public decimal EzafePrice3 { get; set; }
        public int ShabMin { get; set; }
        public decimal ShabPrice { get; set; }
        public int NobatMin1 { get; set; }
        public decimal NobatPrice1 { get; set; }
        public int NobatMin2 { get; set; }
        public decimal NobatPrice2 { get; set; }
        public int NobatMin3 { get; set; }
        public decimal NobatPrice3 { get; set; }
        public int JomeMin { get; set; }
        public decimal JomePrice { get; set; }
        public int TatilMin { get; set; }
        public decimal TatilPrice { get; set; }
        public int JarimeRoz { get; set; }
        public decimal JarimePrice { get; set; }
        public int VacationMin { get; set; }
        public decimal VacationPrice { get; set; }
        public int VacationMinUsed { get; set; }
        public int MorakhasiEstehghaghiMin { get; set; }
        public int MorakhasiEstelajiMin { get; set; }
        public int MorakhasiNotSalaryMin { get; set; }
        public int GheybatMin { get; set; }
        public int GheybatRoze { get; set; }
        public decimal GheybatPrice { get; set; }
        public int KasrMin { get; set; }
        public decimal KasrPrice { get; set; }
        public int KasrMin1 { get; set; }
        public decimal KasrPrice1 { get; set; }
        public int KasrMin2 { get; set; }
        public decimal KasrPrice2 { get; set; }
        public int KasrMin3 { get; set; }
        public decimal KasrPrice3 { get; set; }
        public double MissionRoz { get; set; }
        public decimal MissionPrice { get; set; }

        public short CountKarKerd { get; set; }
        public short CountWorkdayBime { get; set; }
        public short CountWorkdayMaliyat { get; set; }
        public short CountDaysOfMonth { get; set; }
        public short Countshift { get; set; }
        public short CountMorakhasiWithSalary { get; set; }
        public short CountMorakhasiNotSalary { get; set; }
        public short CountMorakhasi { get; set; }
        public short CountGheybat { get; set; }
        public short CountNaghes { get; set; }
        public short CountTatil { get; set; }

        /// <summary>The slip's lines as stored; ListFishDet reads them once.</summary>
        public string JsonFishDet { get; set; } = "";

        public List<FishDetJson> ListFishDet
        {
            get => _listFishDet ??= FishDetJson.Deserialize(JsonFishDet, ContextGuid);
            set
            {
                _listFishDet = value;
                JsonFishDet = FishDetJson.Serialize(value);
            }
        }

        public List<object> ListFishDetForReport =>
            ListFishDet.Select(q => (object)new FishDetJsonForHoghoghReport(q, FishNo)).ToList();

        /// <summary>The slip's contract, from the contract cache.</summary>
        public GharardadNew ClsGharardad
        {
            get => _clsGharardad ??= CacheGharardads.Instance(ContextGuid).Get(GharardadId);
            set => _clsGharardad = value;
        }

        public Fish(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        private static decimal ByHour(int minutes, decimal priceOfHour) => minutes * priceOfHour / 60;

        /// <summary>The worked pay: the month's salary, the days times the daily rate, or the hours times the hourly rate.</summary>
        public decimal SumKarkerd =>
            (EnumkarkardSt)St switch
            {
                EnumkarkardSt.Daily => KarkerdPrice * CountKarKerd,
                EnumkarkardSt.Hourly => ByHour(MoazafiMin, KarkerdPrice),
                _ => KarkerdPrice
            };

        public decimal SumEzafeKar1 => ByHour(EzafeMin1, EzafePrice1);
        public decimal SumEzafeKar2 => ByHour(EzafeMin2, EzafePrice2);
        public decimal SumEzafeKar3 => ByHour(EzafeMin3, EzafePrice3);
        public decimal SumEzafeKar => SumEzafeKar1 + SumEzafeKar2 + SumEzafeKar3;
        public decimal SumShabKari => ByHour(ShabMin, ShabPrice);
        public decimal SumShabKar => SumShabKari;
        public decimal SumNobatKari1 => ByHour(NobatMin1, NobatPrice1);
        public decimal SumNobatKari2 => ByHour(NobatMin2, NobatPrice2);
        public decimal SumNobatKari3 => ByHour(NobatMin3, NobatPrice3);
        public decimal SumNobatKar => SumNobatKari1 + SumNobatKari2 + SumNobatKari3;
        /// <summary>The shift-work pay of one shift.</summary>
        public decimal AVGNobatKary => Countshift > 0 ? SumNobatKar / Countshift : 0;
        public decimal SumJomeKari => ByHour(JomeMin, JomePrice);
        public decimal SumJomeKary => SumJomeKari;
        public decimal SumTatilKari => ByHour(TatilMin, TatilPrice);
        public decimal SumVacation => ByHour(VacationMin, VacationPrice);
        public decimal SumMission => (decimal)MissionRoz * MissionPrice;
        public decimal SumKasrKar1 => ByHour(KasrMin1, KasrPrice1);
        public decimal SumKasrKar2 => ByHour(KasrMin2, KasrPrice2);
        public decimal SumKasrKar3 => ByHour(KasrMin3, KasrPrice3);
        public decimal SumKasrKar => SumKasrKar1 + SumKasrKar2 + SumKasrKar3;
        public decimal SumGheybat => GheybatRoze * GheybatPrice;
        public decimal SumJarime => JarimeRoz * JarimePrice;

        /// <summary>The worked pay with the pay of the month's overtime, night, shift, Friday, holiday, leave and mission.</summary>
        public decimal GetSumKolKarkerd() =>
            SumKarkerd + SumEzafeKar + SumShabKari + SumNobatKar + SumJomeKari + SumTatilKari + SumVacation + SumMission;

        /// <summary>The additions: the lines on the credit side.</summary>
        public decimal SumMazaya => ListFishDet.Sum(q => q.Credit);

        /// <summary>The deductions: the lines on the debit side with the month's shortfall, absence and penalties.</summary>
        public decimal SumKosorat => ListFishDet.Sum(q => q.Debit) + SumKasrKar + SumGheybat + SumJarime;

        public decimal SumKhales => GetSumKolKarkerd() + SumMazaya - SumKosorat;

        /// <summary>
        /// The pay the insurance is taken on: each kind of time the settings count for insurance, and the
        /// additions whose account is insurable. None for a contract without insurance.
        /// </summary>
        public async Task<decimal> GetIncludedInsuranceAsync(CancellationToken token)
        {
            try
            {
                if (ClsGharardad?.InsuranceOption == InsuranceGharadadEnumType.NoApplyToSalary)
                    return 0;
                var c = (await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid, token)).CodeingAccounting;
                return Included(c.InsuranceBaseSalary, c.InsuranceOverTime, c.InsuranceNightTime, c.InsuranceShiftTime,
                        c.InsuranceHolidayTime, c.InsuranceTatilKari, c.InsuranceVacation, c.InsuranceMission,
                        c.InsuranceLeaveTime, c.InsuranceAbsentTime, c.InsuranceJarime)
                    + ListFishDet.Where(q => q.Insurance).Sum(q => q.Credit);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>The pay the income tax is taken on, as GetIncludedInsuranceAsync with the settings' tax choices and the taxable additions.</summary>
        public async Task<decimal> GetIncludedTaxAsync(CancellationToken token)
        {
            try
            {
                var c = (await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid, token)).CodeingAccounting;
                return Included(c.TaxBaseSalary, c.TaxOverTime, c.TaxNightTime, c.TaxShiftTime, c.TaxHolidayTime,
                        c.TaxTatilKari, c.TaxVacation, c.TaxMission, c.TaxLeaveTime, c.TaxAbsentTime, c.TaxJarime)
                    + ListFishDet.Where(q => q.Taxable).Sum(q => q.Credit);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>The kinds of time chosen: the pay ones added, the shortfall, absence and penalties taken off.</summary>
        private decimal Included(bool baseSalary, bool overTime, bool nightTime, bool shiftTime, bool holidayTime,
            bool tatilKari, bool vacation, bool mission, bool leaveTime, bool absentTime, bool jarime)
        {
            decimal ret = 0;
            if (baseSalary) ret += SumKarkerd;
            if (overTime) ret += SumEzafeKar;
            if (nightTime) ret += SumShabKari;
            if (shiftTime) ret += SumNobatKar;
            if (holidayTime) ret += SumJomeKari;
            if (tatilKari) ret += SumTatilKari;
            if (vacation) ret += SumVacation;
            if (mission) ret += SumMission;
            if (leaveTime) ret -= SumKasrKar;
            if (absentTime) ret -= SumGheybat;
            if (jarime) ret -= SumJarime;
            return ret;
        }

        /// <summary>
        /// The employer's insurance share: the insured's share on the slip (account 5) is the insured pay
        /// times the contract's insured coefficient, so the pay is found from it and taken at the
        /// employer's coefficient.
        /// </summary>
        public decimal GetValueEmployerinsurrance()
        {
            var g = ClsGharardad;
            var insured = ListFishDet.FirstOrDefault(q => q.HesabId == 5)?.TmpValue ?? 0;
            if (g == null || g.ZaribInsuredInsurance <= 0)
                return 0;
            return Utility.Utility.RoundPrice(insured / (decimal)g.ZaribInsuredInsurance * (decimal)g.ZaribEmployerInsurance, 1);
        }

        /// <summary>The insured's insurance share (account 5) and the income tax (account 6) on the slip.</summary>
        public const int InsuranceHesabId = 5, TaxHesabId = 6;

        /// <summary>
        /// Writes the slip's insurance and tax lines: the insured's share of its insurable pay at the labour
        /// law's coefficient, and the income tax of its taxable pay by the bracket of the slip's year in the
        /// tax table (sp_TaxTable_SelectOnSalary).
        /// </summary>
        public async Task CalculateInsuranceAndTaxAsync(CancellationToken token)
        {
            try
            {
                var settings = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid, token);
                var taxable = await GetIncludedTaxAsync(token);
                var year = (short)LanguageAndCalendar.Instance.CaltureCalender.GetYearOfDate(Calendar.MiladiToCalture(DateStartM));
                var bracket = await TaxTable.GetAsync(ContextGuid, year, taxable, token);
                foreach (var hesabId in new[] { InsuranceHesabId, TaxHesabId })
                    if (ListFishDet.All(q => q.HesabId != hesabId))
                        ListFishDet.Add(new FishDetJson(ContextGuid, await FishHesab.GetAsync(ContextGuid, hesabId, token)));
                SetInsuranceAndTax(await GetIncludedInsuranceAsync(token), taxable, settings.LaborLaw, bracket);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Sets the insurance line to the insurable pay at the insured's coefficient, and the tax line to the
        /// bracket's tax below it (InitialValue) with the bracket's percentage of the taxable pay above its
        /// floor (FromPrice); no tax below the bracket or without one.
        /// </summary>
        public void SetInsuranceAndTax(decimal insurable, decimal taxable, LaborLaw laborLaw, TaxTable bracket)
        {
            var tax = bracket == null || bracket.Id <= 0 || taxable <= bracket.FromPrice
                ? 0
                : bracket.InitialValue + (taxable - bracket.FromPrice) * bracket.TaxPercentage / 100;
            SetDebit(InsuranceHesabId, Utility.Utility.RoundPrice(insurable * (decimal)laborLaw.CoefficientInsuranceInsured, 1));
            SetDebit(TaxHesabId, Utility.Utility.RoundPrice(tax, 1));
            ListFishDet = ListFishDet;
        }

        private void SetDebit(int hesabId, decimal value)
        {
            var line = ListFishDet.FirstOrDefault(q => q.HesabId == hesabId);
            if (line == null)
                ListFishDet.Add(line = new FishDetJson(ContextGuid) { HesabId = hesabId, TypeAccount = 2 });
            line.Credit = 0;
            line.Debit = line.TmpValue = value;
        }

        /// <summary>The leave left on the slip's contract, in days.</summary>
        public async Task<double> GetVacationRemindAaync(CancellationToken token)
        {
            return (await Morakhasi.GetAsync(ContextGuid, GharardadId, token)).SumVacationLeft;
        }

        /// <summary>The month's times as a kardex line: work, overtime, shortfall, leave and absence (hh:mm).</summary>
        public string GetRayVarzTaradodKardex()
        {
            return string.Join(" - ", new[] { KarkerdMin, EzafeMin1 + EzafeMin2 + EzafeMin3, KasrMin1 + KasrMin2 + KasrMin3, VacationMinUsed, GheybatMin }
                .Select(q => $"{q / 60:00}:{q % 60:00}"));
        }

        public async Task<string> GetJobTitleAsync(CancellationToken token) => (await GetJobAsync(token)).Item2;

        public async Task<string> GetJobCodeAsync(CancellationToken token) => (await GetJobAsync(token)).Item1;

        /// <summary>The code and title of the contract's job (table Mashaghel); empty without a job.</summary>
        private async Task<Tuple<string, string>> GetJobAsync(CancellationToken token)
        {
            try
            {
                var jobId = ClsGharardad?.JobId;
                if (jobId == null)
                    return Tuple.Create("", "");
                using (var cn = new SqlConnection(Extensions.GetSqlConnectionString(ContextGuid)))
                using (var cmd = new SqlCommand("sp_Mashaghel_SelectRow", cn) { CommandType = CommandType.StoredProcedure })
                {
                    cmd.Parameters.AddWithValue("Id", jobId.Value);
                    await cn.OpenAsync(token);
                    using (var dr = await cmd.ExecuteReaderAsync(token))
                        return await dr.ReadAsync(token)
                            ? Tuple.Create(dr["Code"].ToString(), dr["Name"].ToString())
                            : Tuple.Create("", "");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
