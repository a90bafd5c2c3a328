/*
 * Builds a pay slip from one person's attendance summary over a period. It takes the last contract
 * that GharardadNew returns for the person and the period, and copies TaradodFull's summed minutes
 * and day counts beside that contract's rates. It then turns each contract line into a slip line,
 * evaluating formula lines through one FormulaList built for this attendance and contract.
 * Insurance and tax are worked out last, once the lines are on the slip. With no contract the
 * result is null, and any exception is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.Taradod;

namespace TimeAttendanceDAL.Dal.Salary
{
    public partial class Fish
    {
        /// <summary>
        /// A new slip for a person's attendance of a period: the period's times at the rates of the person's
        /// contract, the contract's lines (a line with a formula takes its value over the attendance and the
        /// contract, FormulaList), then the insurance and tax lines.
        /// </summary>
        public static async Task<Fish> FactoryAsync(string contextGuid, TaradodFull taradodFull, CancellationToken token)
        {
            try
            {
                // Several contracts can cover the period, and only the last one in the returned
                // list is used.
                var g = (await GharardadNew.GetAllAsync(contextGuid, new List<int> { taradodFull.PersonId },
                    taradodFull.DateMin, taradodFull.DateMax, token)).LastOrDefault();
                // A null result means no slip, so callers must check it and not assume a Fish
                // comes back.
                if (g == null)
                    return null;
                // The first and second overtime and shortfall fields start out equal. The
                // insurance and tax day counts both come from CountWorkdayHoghogh.
                // CountDaysOfMonth counts both ends, so a period from the 1st to the 30th gives 29
                // + 1 = 30.
                var fish = new Fish(contextGuid)
                {
                    PersonId = taradodFull.PersonId, ClsPerson = taradodFull.ClsPerson, GharardadId = g.ID, ClsGharardad = g,
                    DateStartM = taradodFull.DateMin, DateEndM = taradodFull.DateMax, St = g.SalaryType,
                    KarkerdMin = taradodFull.SumKarkerd, KarkerdPrice = g.SalaryPrice, MoazafiMin = taradodFull.SumMoazzafi,
                    EzafeMin = taradodFull.SumEzafekar, EzafePrice = g.PriceOverTime,
                    EzafeMin1 = taradodFull.SumEzafekar, EzafePrice1 = g.PriceOverTime,
                    ShabMin = taradodFull.SumWorkNightWork, ShabPrice = g.PriceNight,
                    NobatMin1 = taradodFull.SumNobatKari1, NobatPrice1 = g.PriceNobatKari1,
                    NobatMin2 = taradodFull.SumNobatKari2, NobatPrice2 = g.PriceNobatKari2,
                    NobatMin3 = taradodFull.SumNobatKari3, NobatPrice3 = g.PriceNobatKari3,
                    JomeMin = taradodFull.SumFriDayWork, JomePrice = g.PriceHoliday,
                    TatilMin = taradodFull.SumTatilDayWork, TatilPrice = g.PriceTatil,
                    VacationMin = taradodFull.SumWorkVacation, VacationPrice = g.PriceLeave,
                    KasrMin = taradodFull.SumKasrkar, KasrPrice = g.PriceLowTime,
                    KasrMin1 = taradodFull.SumKasrkar, KasrPrice1 = g.PriceLowTime,
                    GheybatRoze = taradodFull.CountGheybat, GheybatPrice = g.PriceAbsent,
                    MissionRoz = taradodFull.MissionDaily, MissionPrice = g.PriceMission,
                    CountKarKerd = (short)taradodFull.CountKarkerd, CountWorkdayBime = (short)taradodFull.CountWorkdayHoghogh,
                    CountWorkdayMaliyat = (short)taradodFull.CountWorkdayHoghogh,
                    CountDaysOfMonth = (short)((taradodFull.DateMax.Date - taradodFull.DateMin.Date).Days + 1),
                    Countshift = (short)taradodFull.Countshift, CountMorakhasi = (short)taradodFull.CountMorakhasi,
                    CountMorakhasiWithSalary = (short)taradodFull.CountMorakhasiWithSalary,
                    CountMorakhasiNotSalary = (short)taradodFull.CountMorakhasiNotSalary,
                    CountGheybat = (short)taradodFull.CountGheybat, CountNaghes = (short)taradodFull.CountNaghes,
                    CountTatil = (short)taradodFull.CountTatil,
                };

                // The formula context is built once and shared by every line of this contract.
                var formulas = await FormulaList.GetAsync(contextGuid, taradodFull, g, token);
                var lines = new List<FishDetJson>();
                foreach (var det in g.ListGharardadDet)
                {
                    // A line with an empty or blank formula keeps its fixed nValue as it is.
                    var value = string.IsNullOrWhiteSpace(det.Formula)
                        ? det.nValue
                        : await formulas.CalculateFormulaAsync(new FormulaClass(det.Formula, det.Privilege, det.Name), token);
                    // A TypeAccount of 1 puts the value in Credit. Any other type puts it in
                    // Debit, and the other side is zero.
                    lines.Add(new FishDetJson(contextGuid)
                    {
                        HesabId = det.HesabId, Name = det.Name, TypeAccount = det.TypeAccount, Formula = det.Formula,
                        Privilege = det.Privilege, IsDecrease = det.IsDecrease, Description = det.Desc, TmpValue = value,
                        Credit = det.TypeAccount == 1 ? value : 0, Debit = det.TypeAccount == 1 ? 0 : value,
                        Taxable = await det.GetTaxableAsync(token), Insurance = await det.GetInsuranceAsync(token),
                    });
                }
                fish.ListFishDet = lines;
                // This runs only after ListFishDet has been assigned, so the lines with their
                // taxable and insurance flags are already on the slip.
                await fish.CalculateInsuranceAndTaxAsync(token);
                return fish;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is rethrown after logging, so callers still see the failure.
                throw;
            }
        }
    }
}
