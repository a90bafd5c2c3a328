/*
 * Builds one flat, serializable payroll row per person from a `Fish` record, for a salary list
 * with insurance and tax columns. `GetAllAsync` walks the `Fish` list in order and calls
 * `GetAsync` for each one. `GetAsync` creates a fresh row carrying the context GUID, and
 * `LoadDataAsync` fills it: it copies person, work-time, overtime, leave, absence, shift and
 * mission figures, and derives base pay from the salary type. It also reads line-item amounts out
 * of `dr.ListFishDet` by `HesabId`, some at fixed ids and some at ids taken from the context's
 * `TimeAttendanceSettings`. `Additions3` and `FractionOther` are residuals, so the benefit and
 * deduction columns add back up to `SumMazaya` and `SumKosorat`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using SmartAssembly.Attributes;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Enums;
using TimeAttendanceDAL.Settings;

namespace TimeAttendanceDAL.View.Salary;

[Serializable]
[DoNotPruneType]
public class SalaryListInsurance
{
    /// <summary>
    /// Set before loading, because `LoadDataAsync` uses it to fetch the `TimeAttendanceSettings`
    /// that supply several `HesabId` values.
    /// </summary>
    public string ContextGuid { get; set; }

    public string FullName { get; set; }

    public string ShabaNo { get; set; }

    public string FatherName { get; set; }

    public string ShSh { get; set; }

    public string CodeMeli { get; set; }

    public string JobTitle { get; set; }

    /// <summary>
    /// Filled by the switch in `LoadDataAsync` from the cast of `SalaryType`; it stays null if that
    /// cast matches no known case.
    /// </summary>
    public string SalaryTypeTitle { get; set; }

    /// <summary>
    /// Raw `dr.St` value; `LoadDataAsync` casts it to `EnumsHoghogh.EnumkarkardSt` to pick the
    /// base-pay formula.
    /// </summary>
    public short SalaryType { get; set; }

    public int FishNo { get; set; }

    public string DateStartSh { get; set; }

    public long CodeMoein { get; set; }

    /// <summary>
    ///     حقوق ثابت
    /// </summary>
    public int KarkerdMin { get; set; }

    /// <summary>
    ///     مزایای مشمول بیمه و مالیات
    /// </summary>
    public int Mozafimin { get; set; }

    /// <summary>
    ///     یا ساعتی بر حساب نوع مدت
    /// </summary>
    public decimal KarkerdPrice { get; set; }

    /// <summary>
    ///     حسب نوع حقوق ماهانه  یا روزانه یا ساعتی
    /// </summary>
    public decimal KarkerdSumPrice { get; set; }

    /// <summary>
    ///     جمع مبالغ ثابت
    /// </summary>
    public decimal SumKarkerd { get; set; }

    /// <summary>
    ///     جمع حقوق ثابت + ساعت کاری وافعی
    /// </summary>
    public decimal SumKolKarkerd { get; set; }

    /// <summary>
    ///     کل حقوق هر شخص
    /// </summary>
    public decimal SumKhales { get; set; }

    /// <summary>
    /// Copied from `dr.CountKarKerd`; in the daily case it is the multiplier for `KarkerdSumPrice`.
    /// </summary>
    public short CountKarKerd { get; set; }

    public short CountKarKerdBime { get; set; }

    public short CountKarKerdMaliat { get; set; }

    public short CountNaghes { get; set; }
    public short CountTatil { get; set; }
    public short CountDays { get; set; }
    public short CountShift { get; set; }

    /// <summary>
    ///     جمع پرداختی های کاری مشمول بیمه
    /// </summary>
    public decimal IncludedInsurance { get; set; }

    /// <summary>
    ///     جمع پرداختی های کاری مشمول مالیات
    /// </summary>
    public decimal IncludedTax { get; set; }

    public int EzafeMin { get; set; }
    public decimal EzafePrice { get; set; }
    public decimal SumEzafeKar { get; set; }

    public int KasrMin { get; set; }
    public decimal SumKasrKar { get; set; }
    public decimal KasrPrice { get; set; }

    public decimal VacationPrice { get; set; }
    public int VacationMin { get; set; }
    public int VacationMinUsed { get; set; }
    public int MorakhasiEstelajiMin { get; set; }

    public int MorakhasiEstehghaghiMin { get; set; }

    public int MorakhasiNotSalaryMin { get; set; }
    public int GheybatMin { get; set; }
    /// <summary>
    /// Filled from `dr.GetRayVarzTaradodKardex()` rather than a stored field of the record.
    /// </summary>
    public string RayVarzTaradodKardex { get; set; }

    public decimal SumVacation { get; set; }
    public short CountVacationWithHoghogh { get; set; }
    public short CountVacationNotHoghogh { get; set; }

    public int GheybatRoze { get; set; }
    public decimal GheybatPrice { get; set; }

    /// <summary>
    ///     جمع کسورات مربوط به غیبت
    /// </summary>
    public decimal SumGheybat { get; set; }

    public short CountGheybat { get; set; }

    public double MissionRoz { get; set; }
    public decimal MissionPrice { get; set; }
    public decimal SumMission { get; set; }
    public double JarimeRoz { get; set; }
    public decimal JarimePrice { get; set; }
    public decimal SumJarime { get; set; }

    public int ShabMin { get; set; }
    public decimal ShabPrice { get; set; }
    public decimal SumShabKari { get; set; }

    public int NobatMin1 { get; set; }
    public int NobatMin2 { get; set; }
    public int NobatMin3 { get; set; }

    public decimal NobatPrice1 { get; set; }
    public decimal NobatPrice2 { get; set; }
    public decimal NobatPrice3 { get; set; }

    /// <summary>
    ///     مجموع مبلغ نوبتکاری
    /// </summary>
    public decimal SumNobatKari1 { get; set; }

    /// <summary>
    ///     مجموع مبلغ نوبتکاری
    /// </summary>
    public decimal SumNobatKari2 { get; set; }

    /// <summary>
    ///     مجموع مبلغ نوبتکاری
    /// </summary>
    public decimal SumNobatKari3 { get; set; }

    public int JomeMin { get; set; }
    public decimal JomePrice { get; set; }
    public decimal SumJomeKari { get; set; }

    /// <summary>
    /// Total benefits from the record; `Additions3` is whatever part of it the named benefit
    /// columns do not cover.
    /// </summary>
    public decimal SumMazaya { get; set; }

    /// <summary>
    /// Total deductions from the record; `FractionOther` is whatever part of it the named deduction
    /// columns do not cover.
    /// </summary>
    public decimal SumKosorat { get; set; }

    public decimal Grocery { get; set; }
    public decimal Maskan { get; set; }

    public decimal Taahol { get; set; }

    public decimal Spouse { get; set; }

    public decimal Reward { get; set; }

    public decimal SeverancePay { get; set; }

    /// <summary>
    ///     مزایای تعادل حقوق
    /// </summary>
    public decimal Compensation { get; set; }

    /// <summary>
    ///     درج مغایرت حقوق
    /// </summary>
    public decimal Additions1 { get; set; }

    /// <summary>
    ///     سایر مزایا
    /// </summary>
    public decimal Additions2 { get; set; }

    /// <summary>
    ///     مزایای مشمول بیمه و مالیات - مزایای اصلی - سایر مزایا - درج مغایرت حقوق
    /// </summary>
    public decimal Additions3 { get; set; }

    public decimal Tax { get; set; }
    public decimal Insurance { get; set; }

    public decimal AdvanceMoney { get; set; }

    public decimal Loan { get; set; }

    /// <summary>
    ///     کسر حقوق بت
    /// </summary>
    public decimal Fraction1 { get; set; }

    /// <summary>
    ///     سایر کسورات
    /// </summary>
    public decimal Fraction2 { get; set; }

    /// <summary>
    ///     ثبت حقوق و مزایا
    /// </summary>
    public decimal Fraction3 { get; set; }

    public decimal Fraction4 { get; set; }

    public decimal FractionOther { get; set; }
    /// <summary>
    /// Set to the same `dr.SumKhales` value as `SumKhales`.
    /// </summary>
    public decimal NetPayable { get; set; }
    public short IsPrint { get; set; }

    public string JsonFishDet { get; private set; }

    /// <summary>
    /// Instance method that ignores its own state: it builds a new row, loads it and returns that
    /// row. Exceptions reaching here are logged through Serilog and rethrown. Most failures inside
    /// `LoadDataAsync` are caught there instead, so the returned row can be only partly filled.
    /// </summary>
    public async Task<SalaryListInsurance> GetAsync(string contextGuid, Fish dr, CancellationToken token)
    {
        try
        {
            // `ContextGuid` must be assigned before `LoadDataAsync` runs, since the settings
            // lookup inside it reads this property.
            var salary = new SalaryListInsurance
            ()
            {
                ContextGuid = contextGuid,
            };
            await salary.LoadDataAsync(dr, token);
            return salary;
        }
        catch (Exception ex)
        {
          Log.Error(ex,"");
            throw;
        }
    }


    /// <summary>
    /// Copies and derives every column from `dr` in a fixed order. Any exception goes to
    /// `WebErrorLog` and is not rethrown, so fields assigned before the failure keep their values
    /// and later ones stay at defaults.
    /// </summary>
    private async Task LoadDataAsync(Fish dr, CancellationToken token)
    {
        try
        {
            FishNo = dr.FishNo;
            // Month name of `dr.DateStartM` followed by the first four characters of the converted
            // date string. This relies on `MiladiToCalture` putting the year first and returning
            // at least four characters; a shorter string makes `Substring` throw.
            DateStartSh = PacketParser.LanguageAndCalendar.Instance.CaltureCalender.GetMonthName(dr.DateStartM) + " سال " + PacketParser.Calendar.MiladiToCalture(dr.DateStartM).Substring(0, 4);
            SalaryType = dr.St;
            CodeMoein = dr.ClsPerson.CodeMoein;
            FullName = dr.ClsPerson.FullName;
            ShabaNo = dr.ClsGharardad?.ShabaNo;
            FatherName = dr.ClsPerson.FatherName;
            ShSh = dr.ClsPerson.Shsh;
            CodeMeli = dr.ClsPerson.CodeMeli;
            var jobTitle = await dr.GetJobTitleAsync(token);
            JobTitle = jobTitle;

            KarkerdMin = dr.KarkerdMin;
            Mozafimin = dr.MoazafiMin;
            KarkerdPrice = dr.KarkerdPrice;

            SumKarkerd = dr.SumKarkerd;
            // Comes from a method on the record rather than a stored field, unlike `SumKarkerd`
            // just above.
            SumKolKarkerd = dr.GetSumKolKarkerd();
            CountKarKerd = dr.CountKarKerd;
            // A value of `dr.St` outside Monthly, Daily or Hourly reaches the default branch. It
            // throws there, the catch at the end of this method logs it, and every column after
            // this point keeps its default.
            var enumkarkardSt = (EnumsHoghogh.EnumkarkardSt)dr.St;
            switch (enumkarkardSt)
            {
                case EnumsHoghogh.EnumkarkardSt.Monthly:
                    KarkerdSumPrice = dr.KarkerdPrice;
                    SalaryTypeTitle = "ماهانه";
                    break;
                case EnumsHoghogh.EnumkarkardSt.Daily:
                    // Daily rate times worked days, for example 500000 × 22 = 11000000.
                    KarkerdSumPrice = KarkerdPrice * CountKarKerd;
                    SalaryTypeTitle = "روزانه";
                    break;
                case EnumsHoghogh.EnumkarkardSt.Hourly:
                    // Uses `Mozafimin`, not `KarkerdMin`, as the minute count, converted to hours.
                    // For example, 120 minutes at 60000 per hour gives 120 × 60000 / 60 = 120000.
                    // The int operand is promoted to decimal, so the division does not truncate.
                    KarkerdSumPrice = Mozafimin * KarkerdPrice / 60;
                    SalaryTypeTitle = "ساعتی";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            SumKhales = dr.SumKhales;
            NetPayable = dr.SumKhales;
            CountKarKerdBime = dr.CountWorkdayBime;
            CountKarKerdMaliat = dr.CountWorkdayMaliyat;

            CountNaghes = dr.CountNaghes;
            CountTatil = dr.CountTatil;
            CountDays = dr.CountDaysOfMonth;
            CountShift = dr.Countshift;

            var includedInsuranceAsync = await dr.GetIncludedInsuranceAsync(token);
            IncludedInsurance = includedInsuranceAsync;

            var includedTaxAsync = await dr.GetIncludedTaxAsync(token);
            IncludedTax = includedTaxAsync;

            EzafeMin = dr.EzafeMin;
            EzafePrice = dr.EzafePrice;
            SumEzafeKar = dr.SumEzafeKar;

            KasrMin = dr.KasrMin;
            SumKasrKar = dr.SumKasrKar;
            KasrPrice = dr.KasrPrice;

            VacationPrice = dr.VacationPrice;
            VacationMin = dr.VacationMin;
            VacationMinUsed = dr.VacationMinUsed;
            MorakhasiEstehghaghiMin = dr.MorakhasiEstehghaghiMin;
            MorakhasiEstelajiMin = dr.MorakhasiEstelajiMin;
            MorakhasiNotSalaryMin = dr.MorakhasiNotSalaryMin;

            GheybatMin = dr.GheybatMin;
            RayVarzTaradodKardex = dr.GetRayVarzTaradodKardex();
            SumVacation = dr.SumVacation;
            CountVacationWithHoghogh = dr.CountMorakhasiWithSalary;
            CountVacationNotHoghogh = dr.CountMorakhasiNotSalary;

            GheybatRoze = dr.GheybatRoze;
            GheybatPrice = dr.GheybatPrice;
            SumGheybat = dr.SumGheybat;
            CountGheybat = dr.CountGheybat;

            MissionRoz = dr.MissionRoz;
            MissionPrice = dr.MissionPrice;
            SumMission = dr.SumMission;

            JarimeRoz = dr.JarimeRoz;
            JarimePrice = dr.JarimePrice;
            SumJarime = dr.SumJarime;

            ShabMin = dr.ShabMin;
            ShabPrice = dr.ShabPrice;
            SumShabKari = dr.SumShabKari;

            NobatMin1 = dr.NobatMin1;
            NobatPrice1 = dr.NobatPrice1;
            SumNobatKari1 = dr.SumNobatKari1;

            NobatMin2 = dr.NobatMin2;
            NobatPrice2 = dr.NobatPrice2;
            SumNobatKari2 = dr.SumNobatKari2;

            NobatMin3 = dr.NobatMin3;
            NobatPrice3 = dr.NobatPrice3;
            SumNobatKari3 = dr.SumNobatKari3;

            JomeMin = dr.JomeMin;
            JomePrice = dr.JomePrice;
            SumJomeKari = dr.SumJomeKari;

            SumMazaya = dr.SumMazaya;
            SumKosorat = dr.SumKosorat;

            // These columns read fixed `HesabId` values from the detail list; a missing id yields
            // 0.
            Grocery = GetPriceFromFishDet(dr.ListFishDet, 3);
            Maskan = GetPriceFromFishDet(dr.ListFishDet, 1);
            Taahol = GetPriceFromFishDet(dr.ListFishDet, 7);
            Spouse = GetPriceFromFishDet(dr.ListFishDet, 2);
            SeverancePay = GetPriceFromFishDet(dr.ListFishDet, 4);

            Tax = GetPriceFromFishDet(dr.ListFishDet, 6);
            Insurance = GetPriceFromFishDet(dr.ListFishDet, 5);

            // Loaded for each row and keyed by `ContextGuid`. It supplies the account ids for
            // reward, compensation, advance, loan and the configurable addition and deduction
            // columns.
            var timeAttendanceSettings = await TimeAttendanceSettings.GeTimeAttendanceSettingsAsync(ContextGuid, token);
            var setting = timeAttendanceSettings;

            Reward = GetPriceFromFishDet(dr.ListFishDet, setting.CodeingAccounting.RewardId);

            Compensation = GetPriceFromFishDet(dr.ListFishDet, setting.CodeingAccounting.CompensationId);

            AdvanceMoney = GetPriceFromFishDet(dr.ListFishDet, setting.CodeingAccounting.AdvanceMoneyId);

            Loan = GetPriceFromFishDet(dr.ListFishDet, setting.CodeingAccounting.LoanId);

            // Recomputed from the record's minute and price fields instead of using the stored
            // sums. Night, shift and Friday minutes are priced per hour (for example 90 × 40000 /
            // 60 = 60000). Mission days × price is multiplied in double and then cast back to
            // decimal.
            Additions1 = dr.ShabMin * dr.ShabPrice / 60
                         + dr.NobatMin1 * dr.NobatPrice1 / 60
                         + dr.NobatMin2 * dr.NobatPrice2 / 60
                         + dr.NobatMin3 * dr.NobatPrice3 / 60
                         + dr.JomeMin * dr.JomePrice / 60
                         + (decimal)(dr.MissionRoz * (double)dr.MissionPrice);

            // The numbering is offset: `Additions2` reads the setting's `Additions1` id, and
            // likewise `Fraction2`–`Fraction4` read `Fraction1`–`Fraction3`.
            Additions2 = GetPriceFromFishDet(dr.ListFishDet, setting.CodeingAccounting.Additions1);
            // Must run after every term it subtracts has been assigned. For example, `SumMazaya`
            // 10000000 with named parts totalling 8500000 leaves 1500000. The result is negative
            // when the named parts exceed the total.
            Additions3 = SumMazaya - (Grocery + Maskan + Taahol + Spouse + SeverancePay + Reward +
                                       Compensation + Additions2);


            // Shortfall minutes priced per hour plus absence days times daily price. For example,
            // 30 × 60000 / 60 + 2 × 400000 = 830000.
            Fraction1 = dr.KasrMin * dr.KasrPrice / 60
                        + dr.GheybatRoze * dr.GheybatPrice;

            Fraction2 = GetPriceFromFishDet(dr.ListFishDet, setting.CodeingAccounting.Fraction1);

            Fraction3 = GetPriceFromFishDet(dr.ListFishDet, setting.CodeingAccounting.Fraction2);
            Fraction4 = GetPriceFromFishDet(dr.ListFishDet, setting.CodeingAccounting.Fraction3);

            // Residual deductions, computed last so all named deduction columns are already set.
            // It is negative if they add up to more than `SumKosorat`.
            FractionOther = SumKosorat - (Tax + Insurance + AdvanceMoney + Loan + Fraction1 + Fraction2 + Fraction3 + Fraction4);
        }
        catch (Exception ex)
        {
            PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
        }
    }

    /// <summary>
    /// Returns `TmpValue` of the first entry whose `HesabId` equals `index`, or 0 when there is
    /// none. Later entries with the same id are ignored, so duplicates are not summed.
    /// </summary>
    private decimal GetPriceFromFishDet(List<FishDetJson> listFishDet, int index)
    {
        var fishDetJson = listFishDet
            .FirstOrDefault(qu => qu.HesabId.Equals(index));

        return fishDetJson?.TmpValue ?? decimal.Zero;
    }
    /// <summary>
    /// Same first-match lookup as `GetPriceFromFishDet`, but returns the entry's `Name` paired with
    /// its value. When no entry matches, it returns an empty name with 0.
    /// </summary>
    private Tuple<string,decimal> GetToupleFromFishDet(List<FishDetJson> listFishDet, int index)
    {
        var fishDetJson = listFishDet
            .FirstOrDefault(qu => qu.HesabId.Equals(index));

        return fishDetJson!=null? Tuple.Create( fishDetJson.Name,fishDetJson.TmpValue) : Tuple.Create("",decimal.Zero );
    }

    /// <summary>
    /// Processes the records one at a time, awaiting each before the next, so the output order
    /// matches `lstFishes`. If any row fails, the error is logged and rethrown and no partial list
    /// is returned.
    /// </summary>
    public static async Task<List<SalaryListInsurance>> GetAllAsync(string contextGuid, List<Fish> lstFishes, CancellationToken token)
    {
        var ret = new List<SalaryListInsurance>();


        try
        {
            foreach (var item in lstFishes) ret.Add(await new SalaryListInsurance().GetAsync(contextGuid, item, token));
        }
        catch (Exception ex)
        {
          Log.Error(ex,"");
            throw;
        }

        return ret;
    }
}
