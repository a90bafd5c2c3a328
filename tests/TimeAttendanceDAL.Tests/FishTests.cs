/*
 * Checks the money on a pay slip (Fish) worked out in memory. It covers the times multiplied by
 * their rates, the worked pay for each pay basis, the credit and debit lines and the net pay, the
 * insurance and tax lines from the contract's coefficients and a tax bracket, and the tax file's
 * salary record. It also checks how a checkout raises a contract's monthly pay and settles leave
 * as one sum. Each case builds its objects by hand and asserts the derived sums.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.DALNENORCheckout;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.DALNENORPerson;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Mapper;
using TimeAttendanceDAL.Settings;
using TimeAttendanceDAL.Tax_and_insurace;
using Xunit;

namespace TimeAttendanceDAL.Tests
{
    /// <summary>The pay slip's money: its times at their rates, its lines, the net pay and the insurance shares.</summary>
    public class FishTests
    {
        [Fact]
        public async Task AnHourlySlipMapsItsTimesAtTheirRatesIntoThePaidAndTheNet()
        {
            // St = 3 is the hourly basis, so the worked pay is the minutes taken as hours times
            // KarkerdPrice.
            var fish = new Fish("ctx")
            {
                Id = 7, PersonId = 3, FishNo = 12, St = 3,
                MoazafiMin = 9600, KarkerdPrice = 50000,    // 160 hours: 8,000,000
                EzafeMin1 = 120, EzafePrice1 = 60000,       // 120,000
                ShabMin = 60, ShabPrice = 30000,            // 30,000
                MissionRoz = 1.5, MissionPrice = 200000,    // 300,000
                KasrMin1 = 90, KasrPrice1 = 80000,          // 120,000 off
                GheybatRoze = 2, GheybatPrice = 400000,     // 800,000 off
            };

            var web = await FishMapper.Instance.MapAsync("ctx", fish);

            Assert.Equal(12, web.FishNo);
            Assert.Equal(9600, web.Mozafimin);
            // The total adds the worked pay, overtime, night work and mission: 8,000,000 + 120,000
            // + 30,000 + 300,000 = 8,450,000.
            Assert.Equal(8450000m, web.SumTotalKarkard);
            Assert.Equal(120000m, web.SumEzafehKar1);
            Assert.Equal(30000m, web.SumShabKar);
            // The deductions are the shortfall and the absence: 120,000 + 800,000 = 920,000.
            Assert.Equal(920000m, web.SumKosorat);
            // The net pay is the total minus the deductions: 8,450,000 − 920,000 = 7,530,000.
            Assert.Equal(7530000m, web.SumKhales);
            // No detail lines were set, so the mapped list is empty.
            Assert.Empty(web.ListFishDetails);
        }

        [Fact]
        public void TheWorkedPayFollowsThePayBasis()
        {
            var fish = new Fish("ctx") { KarkerdPrice = 400000, CountKarKerd = 22, MoazafiMin = 600 };

            // St = 1 takes the price as it is.
            fish.St = 1;
            Assert.Equal(400000m, fish.SumKarkerd);
            // St = 2 multiplies by the days worked: 400,000 × 22 = 8,800,000.
            fish.St = 2;
            Assert.Equal(8800000m, fish.SumKarkerd);
            // St = 3 multiplies by the hours: 600 minutes is 10 hours, and 10 × 400,000 =
            // 4,000,000.
            fish.St = 3;
            Assert.Equal(4000000m, fish.SumKarkerd);
        }

        [Fact]
        public void CreditLinesAddAndDebitLinesDeductFromTheNet()
        {
            var fish = new Fish("ctx") { St = 1, KarkerdPrice = 10000000 };
            // Type 1 makes the account a credit, so its 900,000 counts in SumMazaya.
            var housing = new FishHesab("ctx") { Type = 1, Account = 900000, Name = "maskan" };
            fish.ListFishDet = new List<FishDetJson>
            {
                new FishDetJson("ctx", housing),
                new FishDetJson("ctx") { HesabId = 6, Debit = 350000, TmpValue = 350000 },
            };

            Assert.Equal(900000m, fish.SumMazaya);
            Assert.Equal(350000m, fish.SumKosorat);
            // The net is the pay plus the credits minus the debits: 10,000,000 + 900,000 − 350,000
            // = 10,550,000.
            Assert.Equal(10550000m, fish.SumKhales);
            // JsonFishDet serialises the lines, so the credit account's name shows up in the text.
            Assert.Contains("maskan", fish.JsonFishDet);
        }

        [Fact]
        public void TheInsuranceAndTaxLinesComeFromTheInsuredsCoefficientAndTheTaxBracket()
        {
            var fish = new Fish("ctx")
            {
                St = 1, KarkerdPrice = 150000000,
                ClsGharardad = new GharardadNew { ZaribInsuredInsurance = 0.07f, ZaribEmployerInsurance = 0.2f },
            };
            var law = new LaborLaw { CoefficientInsuranceInsured = 0.07f };
            // 10% above 120,000,000, with 2,000,000 of the brackets below
            var bracket = new TaxTable { Id = 3, FromPrice = 120000000, ToPrice = 200000000, TaxPercentage = 10, InitialValue = 2000000 };

            // Insurance is 7% of 150,000,000, which is 10,500,000. Tax is 2,000,000 plus 10% of
            // the 30,000,000 above the floor, which is 5,000,000.
            fish.SetInsuranceAndTax(150000000, 150000000, law, bracket);

            Assert.Equal(10500000m, fish.ListFishDet.Single(q => q.HesabId == Fish.InsuranceHesabId).Debit);
            Assert.Equal(5000000m, fish.ListFishDet.Single(q => q.HesabId == Fish.TaxHesabId).Debit);
            Assert.Equal(150000000m - 10500000m - 5000000m, fish.SumKhales);
            // The employer's share is 20% of 150,000,000.
            Assert.Equal(30000000m, fish.GetValueEmployerinsurrance());
            Assert.Contains("\"HesabId\":6", fish.JsonFishDet);

            // recomputed in place, and no tax under the bracket's floor or without a bracket
            fish.SetInsuranceAndTax(100000000, 100000000, law, bracket);
            // A second call replaces the two lines rather than adding two more.
            Assert.Equal(2, fish.ListFishDet.Count);
            Assert.Equal(0m, fish.ListFishDet.Single(q => q.HesabId == Fish.TaxHesabId).Debit);
            fish.SetInsuranceAndTax(100000000, 300000000, law, new TaxTable());
            Assert.Equal(0m, fish.ListFishDet.Single(q => q.HesabId == Fish.TaxHesabId).Debit);

            // the employer's share needs the contract's insured coefficient
            fish.ClsGharardad = new GharardadNew { ZaribEmployerInsurance = 0.2f };
            // Without the insured coefficient the employer's share is 0, even though the employer
            // coefficient is still 0.2.
            Assert.Equal(0m, fish.GetValueEmployerinsurrance());
        }
    

        [Fact]
        public void TheTaxFilesSalaryRecordCarriesTheSlipsPayOvertimeEmployerShareAndNet()
        {
            var fish = new Fish("ctx")
            {
                St = 1, KarkerdPrice = 10000000, EzafeMin1 = 120, EzafePrice1 = 60000,
                ClsPerson = new Person("ctx") { CodeMeli = "123-456_7890" },
                ClsGharardad = new GharardadNew { ZaribInsuredInsurance = 0.07f, ZaribEmployerInsurance = 0.2f },
                ListFishDet = new List<FishDetJson> { new FishDetJson("ctx") { HesabId = 5, Debit = 700000, TmpValue = 700000 } },
            };

            // The record is one comma-separated line; these columns are checked by position.
            var columns = new ClsTaxHoghoghInfo("ctx", fish).GetTaXRecoedString().Split(',');

            Assert.Equal(40, columns.Length);
            // The dash and the underscore are stripped from the national code.
            Assert.Equal("1234567890", columns[0]);
            Assert.Equal("10000000", columns[6]);   // the worked pay
            Assert.Equal("120000", columns[16]);    // overtime
            // 20% of the 10,000,000 worked pay.
            Assert.Equal("2000000", columns[33]);   // the employer's insurance share
            // 10,000,000 + 120,000 overtime − 700,000 debit line = 9,420,000.
            Assert.Equal("9420000", columns[35]);   // the net pay
        }
    

        [Fact]
        public void TheCheckoutRaisesTheContractsMonthlyPayAndSettlesTheLeaveLeftAsOneSumOnlyWhenAsked()
        {
            // a daily contract of 400,000 a day: 12,000,000 a month
            var contract = new GharardadNew { SalaryType = 2, SalaryPrice = 400000, PriceLeave = 500000 };
            // The raise is 20% plus a flat 100,000.
            var checkout = new Checkout("ctx") { IncreaseSalaryPercentage = 20f, IncreaseSalary = 100000, VacationType = VacationTypeEnum.Daily };
            // The tuple's 2.5 is the leave left, priced at the contract's PriceLeave.
            var det = new CheckoutDet("ctx", contract, checkout,
                Tuple.Create(3, 0, 2.5, contract, new List<TimeAttendanceDAL.Dal.Taradod.MorakhasiSaati>()));

            // 400,000 × 30 = 12,000,000.
            Assert.Equal(12000000m, det.SalaryOldMonthly);
            // 12,000,000 raised by 20% is 14,400,000, plus the flat 100,000.
            Assert.Equal(14500000m, det.SalaryNewMonthly);
            // With Daily leave no lump sum is paid.
            Assert.Equal(0m, det.SumVacationPrice);

            checkout.VacationType = VacationTypeEnum.TotalPrice;
            // The sum follows the checkout's current VacationType, so changing it after
            // construction counts: 2.5 × 500,000 = 1,250,000.
            Assert.Equal(1250000m, det.SumVacationPrice);
        }
    }
}
