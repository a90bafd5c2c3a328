using System.Collections.Generic;
using System.Threading.Tasks;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Dal.Salary;
using TimeAttendanceDAL.Mapper;
using Xunit;

namespace TimeAttendanceDAL.Tests
{
    /// <summary>The pay slip's money: its times at their rates, its lines, the net pay and the insurance shares.</summary>
    public class FishTests
    {
        [Fact]
        public async Task AnHourlySlipMapsItsTimesAtTheirRatesIntoThePaidAndTheNet()
        {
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
            Assert.Equal(8450000m, web.SumTotalKarkard);
            Assert.Equal(120000m, web.SumEzafehKar1);
            Assert.Equal(30000m, web.SumShabKar);
            Assert.Equal(920000m, web.SumKosorat);
            Assert.Equal(7530000m, web.SumKhales);
            Assert.Empty(web.ListFishDetails);
        }

        [Fact]
        public void TheWorkedPayFollowsThePayBasis()
        {
            var fish = new Fish("ctx") { KarkerdPrice = 400000, CountKarKerd = 22, MoazafiMin = 600 };

            fish.St = 1;
            Assert.Equal(400000m, fish.SumKarkerd);
            fish.St = 2;
            Assert.Equal(8800000m, fish.SumKarkerd);
            fish.St = 3;
            Assert.Equal(4000000m, fish.SumKarkerd);
        }

        [Fact]
        public void CreditLinesAddAndDebitLinesDeductFromTheNet()
        {
            var fish = new Fish("ctx") { St = 1, KarkerdPrice = 10000000 };
            var housing = new FishHesab("ctx") { Type = 1, Account = 900000, Name = "maskan" };
            fish.ListFishDet = new List<FishDetJson>
            {
                new FishDetJson("ctx", housing),
                new FishDetJson("ctx") { HesabId = 6, Debit = 350000, TmpValue = 350000 },
            };

            Assert.Equal(900000m, fish.SumMazaya);
            Assert.Equal(350000m, fish.SumKosorat);
            Assert.Equal(10550000m, fish.SumKhales);
            Assert.Contains("maskan", fish.JsonFishDet);
        }

        [Fact]
        public void TheEmployersShareIsTheInsuredsShareTakenAtTheEmployersCoefficient()
        {
            var fish = new Fish("ctx")
            {
                ClsGharardad = new GharardadNew { ZaribInsuredInsurance = 0.07f, ZaribEmployerInsurance = 0.2f },
                ListFishDet = new List<FishDetJson> { new FishDetJson("ctx") { HesabId = 5, Debit = 700000, TmpValue = 700000 } },
            };

            Assert.Equal(2000000m, fish.GetValueEmployerinsurrance());

            fish.ClsGharardad = new GharardadNew { ZaribEmployerInsurance = 0.2f };
            Assert.Equal(0m, fish.GetValueEmployerinsurrance());
        }
    }
}
