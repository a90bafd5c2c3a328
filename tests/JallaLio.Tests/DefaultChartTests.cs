using System;
using System.Collections.Generic;
using System.Linq;
using Fendador;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using Xunit;

namespace JallaLio.Tests
{
    /// <summary>
    /// The default chart of accounts CodingHesab builds and AddDefaults saves on a new database:
    /// the fixed Kol (general ledger) accounts with their codes and groups, and the expense
    /// accounts.
    /// </summary>
    public class DefaultChartTests
    {
        private const string ContextGuid = "jallalio-tests";

        [Fact]
        public void Default_kols_carry_the_fixed_guids_codes_and_groups()
        {
            var kols = new CodingHesab(ContextGuid).GetListKol(EnSystem.Server).ToList();

            Assert.Equal(46, kols.Count);
            Assert.Equal(kols.Count, kols.Select(k => k.Guid).Distinct().Count());
            Assert.Equal(kols.Count, kols.Select(k => k.Code).Distinct().Count());
            Assert.DoesNotContain(kols, k => k.Guid == Guid.Empty || string.IsNullOrWhiteSpace(k.Name));
            Assert.All(kols, k => Assert.True(k.Status && k.System));

            // The leading digits of a code name its group.
            var groupOf = new Dictionary<string, Guid>
            {
                ["11"] = ParentDefaults.HesabGroupGuids.DarayiJari,
                ["12"] = ParentDefaults.HesabGroupGuids.DarayiGheyreJari,
                ["21"] = ParentDefaults.HesabGroupGuids.BedehiJari,
                ["22"] = ParentDefaults.HesabGroupGuids.BedehiGheyreJari,
                ["31"] = ParentDefaults.HesabGroupGuids.HoghooghSahebanSaham,
                ["61"] = ParentDefaults.HesabGroupGuids.Hazine,
                ["71"] = ParentDefaults.HesabGroupGuids.Daramad,
                ["81"] = ParentDefaults.HesabGroupGuids.HesabSanati,
                ["91"] = ParentDefaults.HesabGroupGuids.HesabEntezami,
                ["92"] = ParentDefaults.HesabGroupGuids.TarafHesabEntezami,
            };
            Assert.All(kols, k => Assert.Equal(groupOf[k.Code.ToString().Substring(0, 2)], k.GroupGuid));

            // Accounts other defaults point at by guid.
            var byGuid = kols.ToDictionary(k => k.Guid);
            Assert.Equal(1100, byGuid[ParentDefaults.KolCoding.ClsKol36].Code);
            Assert.Equal(3101, byGuid[ParentDefaults.KolCoding.ClsKol14].Code);
            Assert.Equal(7101, byGuid[ParentDefaults.KolCoding.ClsKol29793].Code);
            Assert.Equal(8101, byGuid[ParentDefaults.KolCoding.ClsKol39].Code);
            Assert.Equal("[زمین]", kols.Single(k => k.Code == 1203).Name);
        }

        [Fact]
        public void Each_call_builds_fresh_kols_for_the_system_given()
        {
            var coding = new CodingHesab(ContextGuid);
            var first = coding.GetListKol(EnSystem.Server).ToList();
            var second = coding.GetListKol(EnSystem.Client).ToList();

            Assert.Equal(first.Select(k => (k.Guid, k.Code, k.GroupGuid)), second.Select(k => (k.Guid, k.Code, k.GroupGuid)));
            Assert.All(first.Zip(second, (a, b) => (a, b)), p => Assert.NotSame(p.a, p.b));
        }

        [Fact]
        public void Default_expense_accounts_are_hazine_tafsils()
        {
            var hazine = new CodingHesab(ContextGuid).GetListHazine().ToList();

            Assert.Equal(15, hazine.Count);
            Assert.All(hazine, t => Assert.Equal(HesabType.Hazine, t.HType));
            Assert.All(hazine, t => Assert.Equal(ParentDefaults.TafsilLevelGuids.Hazineha, t.TafsilGroupGuid));
            Assert.Equal(hazine.Count, hazine.Select(t => t.Guid).Distinct().Count());
            Assert.Contains(hazine, t => t.Guid == ParentDefaults.TafsilCoding.clsTafsilBon);
            Assert.Contains(hazine, t => t.Guid == ParentDefaults.TafsilCoding.clsTafsilBimeBikari);
        }
    }
}
