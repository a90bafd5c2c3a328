using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Tickets;
using Fendador;
using JallaLio.Fendador;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Filters;
using Xunit;

namespace JallaLio.Tests
{
    /// <summary>
    /// The default chart of accounts CodingHesab builds and AddDefaults saves on a new database
    /// (EntityCache's local store stands in for SQL Server):
    /// the fixed Kol (general ledger) accounts with their codes and groups, and the expense
    /// accounts.
    /// </summary>
    public class DefaultChartTests
    {
        private const string ContextGuid = "jallalio-tests";

        /// <summary>
        /// A new database (EntityCache's local store) after the defaults a new financial year takes:
        /// the chart and the expense accounts, as AddDefaults saves them on the server.
        /// </summary>
        private static async Task<string> NewDatabaseWithDefaultsAsync()
        {
            var context = (await LocalStore.OpenAsync()).ContextGuid;
            var ret = await AddDefaults.InsertDefaultDataAsync(EnSystem.Fendador, ENSource.ServerBase, context,
                new TransferDefault(false) { Hesabs = true, Hazine = true }, "");
            Assert.False(ret.HasError, ret.GetErrorMessage());
            return context;
        }

        [Fact]
        public async Task Default_kols_carry_the_fixed_guids_codes_and_groups()
        {
            var kols = (await KolBusiness.GetAllAsync(await NewDatabaseWithDefaultsAsync())).ToList();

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
        public async Task Default_expense_accounts_are_hazine_tafsils()
        {
            var hazine = (await TafsilBusiness.GetAllAsync(await NewDatabaseWithDefaultsAsync(), EnSystem.Fendador,
                new TafsilFilter { Status = null, TafsilGroupGuid = ParentDefaults.TafsilLevelGuids.Hazineha })).ToList();

            Assert.Equal(15, hazine.Count);
            Assert.All(hazine, t => Assert.Equal(HesabType.Hazine, t.HType));
            Assert.All(hazine, t => Assert.Equal(ParentDefaults.TafsilLevelGuids.Hazineha, t.TafsilGroupGuid));
            Assert.Equal(hazine.Count, hazine.Select(t => t.Guid).Distinct().Count());
            Assert.Contains(hazine, t => t.Guid == ParentDefaults.TafsilCoding.clsTafsilBon);
            Assert.Contains(hazine, t => t.Guid == ParentDefaults.TafsilCoding.clsTafsilBimeBikari);
        }

        [Fact]
        public async Task AddDefaults_saves_the_other_defaults_of_a_new_year()
        {
            var context = (await LocalStore.OpenAsync()).ContextGuid;
            // Every part but the cash box, the fare account that needs it and the price levels: the
            // local store holds no account-sum or price-level repositories.
            var flags = new TransferDefault(true) { Sandogh = false, FareOrderCredit = false, PriceLevel = false };

            var ret = await AddDefaults.InsertDefaultDataAsync(EnSystem.Fendador, ENSource.ServerBase, context, flags, "");
            Assert.False(ret.HasError, ret.GetErrorMessage());

            Assert.NotNull(await EntityCache.Business.PrdGroupBusiness.GetAsync(context, DefaultObjGuids.PrdGroup));
            Assert.NotNull(await EntityCache.Business.PrdVahedBusiness.GetAsync(context, DefaultObjGuids.PrdVahed2));
            Assert.NotNull(await EntityCache.Business.CusTitleBusiness.GetAsync(context, DefaultObjGuids.CusTitle2));
            var customer = await EntityCache.Business.CusBusiness.GetAsync(context, EnSystem.Fendador, DefaultObjGuids.Cus);
            Assert.Equal(DefaultObjGuids.CusGroupBed, customer.GroupGuid);
            Assert.Equal(205000, (await TafsilBusiness.GetAsync(context, EnSystem.Fendador, 205000)).Code);

            // Two user groups and their cashiers.
            Assert.Equal(2, (await UserAccBusiness.GetAllAsync(context, null)).Count());
            Assert.NotNull(await CashierBusiness.GetAsync(context, "1"));
            // The online-store cashier has a key of its own beside cashier "2", in the online-store group.
            var cashier2 = await CashierBusiness.GetAsync(context, "2");
            var storeCashier = await CashierBusiness.GetAsync(context, "1000");
            Assert.NotNull(cashier2);
            Assert.NotEqual(cashier2.Guid, storeCashier.Guid);
            Assert.Equal(DefaultObjGuids.User2Guid, storeCashier.UserGuid);
        }

        [Fact]
        public async Task Global_defaults_save_the_sales_and_support_ticket_departments()
        {
            var context = (await LocalStore.OpenAsync()).ContextGuid;

            var ret = await AddDefaults.InsertDefaultGlobalDataAsync(context);
            Assert.False(ret.HasError, ret.GetErrorMessage());

            Assert.Equal(2, (await TicketPartBusiness.GetAsync(context, PacketParser.Utilities.GetTranslate("[واحد فروش]"))).Ordinal);
            Assert.Equal(1, (await TicketPartBusiness.GetAsync(context, PacketParser.Utilities.GetTranslate("[واحد پشتیبانی]"))).Ordinal);
            Assert.Equal(true.ToString(), await EntityCache.Business.LocalSettingBusiness.GetAsync(context, "InsertDefaultGlobalData"));
        }

        [Fact]
        public async Task AddDefaults_saves_the_default_chart_once()
        {
            var cache = await LocalStore.OpenAsync();
            var context = cache.ContextGuid;
            var coding = new CodingHesab(context);
            var flags = new TransferDefault(false) { Hesabs = true, Hazine = true };

            var first = await AddDefaults.InsertDefaultDataAsync(EnSystem.Fendador, ENSource.ServerBase, context, flags, "");
            Assert.False(first.HasError, first.GetErrorMessage());

            var kols = (await KolBusiness.GetAllAsync(context)).ToList();
            var expectedKols = coding.GetListKol(EnSystem.Server).ToList();
            Assert.Equal(expectedKols.Select(k => (k.Guid, k.Code, k.GroupGuid)).OrderBy(k => k.Code),
                kols.Select(k => (k.Guid, k.Code, k.GroupGuid)).OrderBy(k => k.Code));

            var moeins = (await MoeinBusiness.GetAllAsync(context)).ToList();
            var expectedMoeins = (await coding.GetListMoeinAsync()).ToList();
            Assert.Equal(expectedMoeins.Select(m => m.Guid).OrderBy(g => g), moeins.Select(m => m.Guid).OrderBy(g => g));
            Assert.All(moeins, m => Assert.Contains(kols, k => k.Guid == m.KolGuid));
            Assert.Equal(moeins.Count, moeins.Select(m => m.Code).Distinct().Count());
            // As the kols, every default account takes either side (a payable or a sale is credited).
            Assert.All(moeins, m => Assert.Equal(ENMahiat.Debit_Credit, m.Mahiat));

            // Tafsils, the expense ones among them, are saved under their groups with the codes the
            // save hands out (the defaults come coded 0); a tafsil without a fixed guid is found by name.
            var tafsils = (await TafsilBusiness.GetAllAsync(context, EnSystem.Fendador, new TafsilFilter { Status = null })).ToList();
            foreach (var t in (await coding.GetListTafsilAsync()).Concat(coding.GetListHazine()))
            {
                var saved = tafsils.Where(q => q.Guid == t.Guid).DefaultIfEmpty(tafsils.FirstOrDefault(q => q.Name == t.Name && q.TafsilGroupGuid == t.TafsilGroupGuid)).Single();
                Assert.NotNull(saved);
                Assert.Equal(t.TafsilGroupGuid, saved.TafsilGroupGuid);
                Assert.True(saved.Code > 0);
            }
            Assert.Equal(tafsils.Count, tafsils.Select(q => (q.HType, q.Code)).Distinct().Count());

            // The run the cache makes on each new program version (chart only) finds every row and adds none.
            var second = await AddDefaults.InsertDefaultDataAsync(EnSystem.Fendador, ENSource.ServerBase, context, new TransferDefault(false) { Hesabs = true }, "");
            Assert.False(second.HasError, second.GetErrorMessage());
            Assert.Equal(kols.Count, (await KolBusiness.GetAllAsync(context)).Count());
            Assert.Equal(moeins.Count, (await MoeinBusiness.GetAllAsync(context)).Count());
            Assert.Equal(tafsils.Count, (await TafsilBusiness.GetAllAsync(context, EnSystem.Fendador, new TafsilFilter { Status = null })).Count());
        }
    }
}
