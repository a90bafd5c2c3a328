/*
 * Builds default Kol, Moein, Tafsil and Hazine Tafsil business objects for one context string, all
 * created in memory with ServerStatusForClient.NotExist; no method in this class writes them to
 * the store. Each public GetList method passes the instance's ContextGuid to the matching builder
 * and drops null entries, which the factory helpers return whenever building an object throws. Kol
 * codes are fixed literals, while each Moein code is its parent Kol's stored code with a
 * three-digit suffix appended, read through GetKolCode and cached per instance in _kolDic. Moein
 * codes therefore depend on Kol records already being stored for ContextGuid, Tafsil defaults that
 * already exist are skipped, and Hazine entries are always new.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Fendador
{
    /// <summary>
    /// An instance keeps two pieces of state: the context string and the Kol code cache. Reusing
    /// one instance for repeated Moein builds in the same context means each parent Kol code is
    /// fetched once. The cache is keyed only by Kol Guid and not by context, so an instance should
    /// serve a single context. That holds as long as every lookup goes through ContextGuid, which
    /// cannot change after construction.
    /// </summary>
    public class CodingHesab
    {

        /// <summary>
        /// The argument is not checked here. A null or empty string is stored unchanged and passed
        /// to every builder and store lookup this instance makes.
        /// </summary>
        public CodingHesab(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Only the constructor sets this, so every wrapper method and every GetKolCode lookup in
        /// one instance work against the same context. The public builders take their own
        /// contextGuid parameter and can be pointed at a different one. Even then, GetKolCode keeps
        /// reading Kol codes from this property, so a Moein list built for another context still
        /// gets its prefixes from this one.
        /// </summary>
        public string ContextGuid { get; private set; }

        /// <summary>
        /// Maps a Kol Guid to that Kol's stored Code, filled lazily by GetKolCode. A stored value
        /// of 0 reads the same as "not cached", so a Kol whose code is 0 is fetched again on every
        /// request. Entries are never removed, so a Kol code changed in the store after it was
        /// first read stays stale for the life of this instance. The concurrent dictionary allows
        /// overlapping calls to add entries. If two lookups of the same Guid race, both fetch, and
        /// TryAdd keeps whichever value lands first.
        /// </summary>
        private ConcurrentDictionary<Guid, long> _kolDic = new ConcurrentDictionary<Guid, long>();


        /// <summary>
        /// Returns only the Tafsil defaults that are not yet present for ContextGuid, because the
        /// builder skips every Guid it finds already stored. An empty sequence means all seventeen
        /// defaults exist, or that their lookups or construction threw and were logged.
        /// </summary>
        public async Task<IEnumerable<TafsilBusiness>> GetListTafsilAsync()
        {
            List<TafsilBusiness> x = await ListTafsilAsync(ContextGuid);
            // ListTafsilAsync ends with ToList, so the null-conditional only matters if that
            // changes. The Where repeats the builder's own null filter. Being deferred, the filter
            // runs each time the caller enumerates the result rather than once here.
            return x?.Where(p => p != null);
        }

        /// <summary>
        /// Only Kol records already stored for ContextGuid count. The in-memory list from
        /// GetListKolAsync is never consulted, so calling that first does not supply Moein prefixes
        /// unless its objects have been stored in between.
        /// </summary>
        public async Task<IEnumerable<MoeinBusiness>> GetListMoeinAsync()
        {
            List<MoeinBusiness> x = await GetListMoeinAsync(ContextGuid);
            // Nulls here can only come from CreateMoeinInstance catching an exception, because the
            // Moein builder does not filter its own list. Exceptions thrown while a code is
            // computed are not turned into nulls: they leave GetListMoeinAsync and fail this call.
            return x?.Where(p => p != null);
        }

        /// <summary>
        /// The system argument is the EnSystem handed to KolBusiness.SetGroupGuid for every Kol
        /// built, together with that Kol's group Guid. The bool System flag on each Kol is always
        /// the literal true.
        /// </summary>
        public async Task<IEnumerable<KolBusiness>> GetListKolAsync(EnSystem system)
        {
            List<KolBusiness> x = await ListKolAsync(ContextGuid, system);
            // CreateKolInstance returns null when setting up a Kol throws, and this filter removes
            // those entries. The builder itself returns them unfiltered.
            return x?.Where(p => p != null);
        }

        /// <summary>
        /// Each call yields a new set of Hazine Tafsil objects, because the helper assigns
        /// Guid.NewGuid to each one. Results from two calls therefore share names but never Guids,
        /// and nothing here checks whether entries with those names already exist.
        /// </summary>
        public async Task<IEnumerable<TafsilBusiness>> GetListHazineAsync()
        {
            List<TafsilBusiness> x = await ListHazineAsync(ContextGuid);
            // CreateHazineInstanceAsync returns null only when object setup throws, so normally
            // all nine entries come back. The builder has already removed nulls, so this filter
            // repeats it.
            return x?.Where(p => p != null);
        }

        #region Private & Internal
        /// <summary>
        /// Builds the 45 Kol defaults with literal four-digit codes, so no store lookup is made and
        /// the method completes synchronously despite being async. The first two digits of each
        /// code line up with its group Guid in the rows below: 11xx DarayiJari, 12xx
        /// DarayiGheyreJari, 21xx BedehiJari, 22xx BedehiGheyreJari, 31xx HoghooghSahebanSaham,
        /// 61xx Hazine and 71xx Daramad. The last three rows, 9102, 9201 and 9301, each use a
        /// separate group. The returned list may contain nulls; only GetListKolAsync filters them.
        /// </summary>
        public async Task<List<KolBusiness>> ListKolAsync(string contextGuid, EnSystem system)
        {
            // Every row uses the same argument layout: Kol Guid from ParentDefaults.KolCoding,
            // display name, group Guid, code, status true, empty description, ENMahiat.Moeenan,
            // System true, and the caller's EnSystem. To add a Kol, append a row with a new Guid
            // and an unused code. GetListMoeinAsync links its rows to these same Guids, and the
            // code becomes the prefix of every child Moein once the Kol is stored.
            var ret = new List<KolBusiness>
            {
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol36, "موجودی نقد و بانک", ParentDefaults.HesabGroupGuids.DarayiJari, 1100, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29983, "سپرده های کوتاه مدت", ParentDefaults.HesabGroupGuids.DarayiJari, 1101, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol8, "اسناد دریافتنی", ParentDefaults.HesabGroupGuids.DarayiJari, 1102, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29974, "حساب های دریافتنی تجاری", ParentDefaults.HesabGroupGuids.DarayiJari, 1103, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29970, "سایر حساب های دریافتنی", ParentDefaults.HesabGroupGuids.DarayiJari, 1104, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29961, "سرمایه گذاری های کوتاه مدت", ParentDefaults.HesabGroupGuids.DarayiJari, 1105, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29958, "موجودی مواد و کالا", ParentDefaults.HesabGroupGuids.DarayiJari, 1106, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29954, "پیش پرداختها", ParentDefaults.HesabGroupGuids.DarayiJari, 1107, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol6, "اموال ، ماشین آلات وتجهیزات", ParentDefaults.HesabGroupGuids.DarayiGheyreJari, 1201, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29909, "استهلاک انباشته اموال ، ماشین آلات وتجهیزات", ParentDefaults.HesabGroupGuids.DarayiGheyreJari, 1202, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29901, "زمین", ParentDefaults.HesabGroupGuids.DarayiGheyreJari, 1203, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29885, "سرمایه کذاری های بلند مدت", ParentDefaults.HesabGroupGuids.DarayiGheyreJari, 1204, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29878, "هزینه سنوات آتی (مخارج انتقالی به دوره های آتی)", ParentDefaults.HesabGroupGuids.DarayiGheyreJari, 1205, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29873, "سایر دارائیها", ParentDefaults.HesabGroupGuids.DarayiGheyreJari, 1206, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29863, "حساب های پرداختنی تجاری", ParentDefaults.HesabGroupGuids.BedehiJari, 2101, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29857, "اسناد پرداختنی کوتاه مدت", ParentDefaults.HesabGroupGuids.BedehiJari, 2102, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29856, "سایر حساب های پرداختنی", ParentDefaults.HesabGroupGuids.BedehiJari, 2103, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29840, "سپرده های دریافتی", ParentDefaults.HesabGroupGuids.BedehiJari, 2104, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29836, "پیش دریافتها", ParentDefaults.HesabGroupGuids.BedehiJari, 2105, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29833, "ذخیره مالیات", ParentDefaults.HesabGroupGuids.BedehiJari, 2106, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29831, "سود سهام پیشنهادی وپرداختنی", ParentDefaults.HesabGroupGuids.BedehiJari, 2107, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29828, "تسهیلات و اعتبارات مالی دریافتی", ParentDefaults.HesabGroupGuids.BedehiJari, 2108, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29825, "سایر ذخایر", ParentDefaults.HesabGroupGuids.BedehiJari, 2109, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29821, "اسناد پرداختنی بلند مدت", ParentDefaults.HesabGroupGuids.BedehiGheyreJari, 2201, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29819, "حساب های پرداختنی بلند مدت", ParentDefaults.HesabGroupGuids.BedehiGheyreJari, 2202, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29817, "تسهیلات مالی دریافتی بلند مدت", ParentDefaults.HesabGroupGuids.BedehiGheyreJari, 2203, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29814, "ذخیره مزایای پایان خدمت کارکنان", ParentDefaults.HesabGroupGuids.BedehiGheyreJari, 2204, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29812, "در آمدهای انتفالی به دوره های آتی", ParentDefaults.HesabGroupGuids.BedehiGheyreJari, 2205, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol14, "سرمایه", ParentDefaults.HesabGroupGuids.HoghooghSahebanSaham, 3101, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29808, "اندوخته قانونی", ParentDefaults.HesabGroupGuids.HoghooghSahebanSaham, 3102, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29806, "سایر اندوخته ها وصرف سهام", ParentDefaults.HesabGroupGuids.HoghooghSahebanSaham, 3103, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29800, "سود (زیان ) انباشته", ParentDefaults.HesabGroupGuids.HoghooghSahebanSaham, 3104, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29797, "سود (زیان ) جاری", ParentDefaults.HesabGroupGuids.HoghooghSahebanSaham, 3105, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29795, "تقسیم سود", ParentDefaults.HesabGroupGuids.HoghooghSahebanSaham, 3106, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29779, "برداشت", ParentDefaults.HesabGroupGuids.HoghooghSahebanSaham, 3107, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29778, "هزینه های عملیاتی", ParentDefaults.HesabGroupGuids.Hazine, 6101, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29991, "هزینه های غیر عملیاتی", ParentDefaults.HesabGroupGuids.Hazine, 6102, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29793, "فروش و مرجوعی", ParentDefaults.HesabGroupGuids.Daramad, 7101, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol19, "سایر درآمد ها و هزینه های عملیاتی", ParentDefaults.HesabGroupGuids.Daramad, 7102, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29874, "سایر درآمد ها و هزینه های غیر عملیاتی", ParentDefaults.HesabGroupGuids.Daramad, 7103, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29781, "قیمت تمام شده کالای فروش رفته", ParentDefaults.HesabGroupGuids.Daramad, 7104, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol18, "خرید و مرجوعی", ParentDefaults.HesabGroupGuids.Daramad, 7105, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29999, "حساب های انتظامی", ParentDefaults.HesabGroupGuids.HesabEntezami, 9102, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol29998, "طرف حساب های انتظامی", ParentDefaults.HesabGroupGuids.TarafHesabEntezami, 9201, true, "", ENMahiat.Moeenan, true, system),
            CreateKolInstance(contextGuid, ParentDefaults.KolCoding.ClsKol39, "تولید", ParentDefaults.HesabGroupGuids.HesabSanati, 9301, true, "", ENMahiat.Moeenan, true, system)
            };
            // The list is returned unfiltered, in row order, with a null wherever
            // CreateKolInstance caught an exception.
            return ret;
        }
        /// <summary>
        /// Returns the stored Code for a Kol Guid, using _kolDic before the store. On the first
        /// request for a Guid the cache misses and KolBusiness.GetAsync runs; later requests in
        /// this instance return the cached value. The result is 0 when the Kol is not found, when
        /// the lookup throws, or when its stored code is 0. Callers concatenate the result with a
        /// suffix, so 0 turns into a suffix-only code rather than an error.
        /// </summary>
        private async Task<long> GetKolCode(Guid kolGuid)
        {
            // 0 serves both as the cache-miss marker and as the value returned after a failure.
            long res = 0;
            try
            {
                // On a miss TryGetValue sets res to the default long value 0, so the check below
                // sees 0 both for an absent key and for a cached 0.
                _kolDic.TryGetValue(kolGuid, out res);
                if (res == 0)
                {
                    // The lookup uses this instance's ContextGuid, not the contextGuid argument of
                    // GetListMoeinAsync. If it yields null, reading Code throws. The catch then
                    // logs the error and the method returns 0 without adding anything to the
                    // cache.
                    var hesab1 = await KolBusiness.GetAsync(ContextGuid, kolGuid);
                    res = hesab1.Code;
                    // TryAdd returns false if another call cached this Guid in the meantime. That
                    // return value is ignored, and this call still returns the value it fetched,
                    // which will match the cached one unless the store changed between the two
                    // reads.
                    _kolDic.TryAdd(kolGuid, res);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with an empty message and swallowed. The caller then
                // builds its code from the suffix alone: 0 followed by "101" gives the string
                // "0101", which long.Parse reads as 101.
                Log.Error(ex, "");
            }
            // Either the cached or fetched code, or 0 as described above.
            return res;
        }
        /// <summary>
        /// Builds the Moein defaults, each linked to a parent Kol Guid. The awaits inside the
        /// initializer run one after another in row order. The first row for each Kol reaches the
        /// store, and later rows for that Kol hit the cache. A code is formed as a string: Kol code
        /// 1100 with suffix "103" gives "1100103", which is 1100103. Kol code 6101 with "100" gives
        /// 6101100. Four rows pass a literal 0 code, with no prefix. Nulls from CreateMoeinInstance
        /// stay in the returned list.
        /// </summary>
        public async Task<List<MoeinBusiness>> GetListMoeinAsync(string contextGuid)
        {
            // Rows are grouped by parent Kol but not always in suffix order. Under ClsKol29874 the
            // suffixes run 101, 104, 102, 103, and under ClsKol29991 they run 103, 101, 102, 104,
            // so the code and not the row position decides numbering. Suffixes must stay distinct
            // within one Kol, or two Moeins get the same code. Three rows read their prefix
            // through synchronous KolBusiness.Get with the contextGuid parameter, outside
            // GetKolCode, so those results are not cached and any exception from that call is not
            // caught here. A stored Kol code long enough to push the joined string past long's
            // range would make long.Parse throw OverflowException, which also leaves this method.
            var ret = new List<MoeinBusiness>
            {
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein37, "تنخواه گردانها", ParentDefaults.KolCoding.ClsKol36, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol36)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein4, "موجودی بانکها", ParentDefaults.KolCoding.ClsKol36, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol36)) + "105"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein7, "موجودی صندوقها", ParentDefaults.KolCoding.ClsKol36, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol36)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29982, "سپرده شرکت در مناقصه ومزایده", ParentDefaults.KolCoding.ClsKol29983, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29983)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29981, "سپرده های گمرکی", ParentDefaults.KolCoding.ClsKol29983, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29983)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29980, "سپرده ضمانتنامه های بانکی", ParentDefaults.KolCoding.ClsKol29983, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29983)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29979, "سایر سپرده ها", ParentDefaults.KolCoding.ClsKol29983, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29983)) + "104"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29978, "چکهای در جریان وصول", ParentDefaults.KolCoding.ClsKol8, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol8)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29976, "اسناد دریافتنی نزد صندوق", ParentDefaults.KolCoding.ClsKol8, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol8)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein9, "اشخاص (حساب های دریافتنی)", ParentDefaults.KolCoding.ClsKol29974, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29974)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29973, "شرکتها (حساب های دریافتنی)", ParentDefaults.KolCoding.ClsKol29974, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29974)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29972, "ذخیره مطالبات مشکوک الوصول", ParentDefaults.KolCoding.ClsKol29974, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29974)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29971, "اسناد واخواست شده", ParentDefaults.KolCoding.ClsKol29974, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29974)) + "104"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29969, "مساعده حقوق", ParentDefaults.KolCoding.ClsKol29970, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29970)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29968, "وام ضروری کارکنان", ParentDefaults.KolCoding.ClsKol29970, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29970)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29967, "وام مسکن کارکنان", ParentDefaults.KolCoding.ClsKol29970, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29970)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29966, "جاری کارکنان", ParentDefaults.KolCoding.ClsKol29970, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29970)) + "104"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29962, "سایر حسابها واسناد دریافتنی", ParentDefaults.KolCoding.ClsKol29970, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29970)) + "108"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29960, "سپرده های کوتاه مدت نزد بانکها", ParentDefaults.KolCoding.ClsKol29961, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29961)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29959, "سهام سایر شرکتها", ParentDefaults.KolCoding.ClsKol29961, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29961)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein5, "موجودی ابتدای دوره کالاها", ParentDefaults.KolCoding.ClsKol29958, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29958)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoeinProductEnd, "موجودی پایان دوره کالاها", ParentDefaults.KolCoding.ClsKol29958, 0, true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein50, "موجودی کالا", ParentDefaults.KolCoding.ClsKol29958, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29958)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29957, "کالای امانی ما نزد دیگران", ParentDefaults.KolCoding.ClsKol29958, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29958)) + "105"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29953, "پیش پرداخت خرید مواد اولیه", ParentDefaults.KolCoding.ClsKol29954, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29954)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29952, "پیش پرداخت خرید اموال ماشین آلات و تجهیزات", ParentDefaults.KolCoding.ClsKol29954, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29954)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29951, "پیش پرداخت خرید قطعات و لوازم یدکی", ParentDefaults.KolCoding.ClsKol29954, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29954)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29950, "پیش پرداخت هزینه های جاری", ParentDefaults.KolCoding.ClsKol29954, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29954)) + "104"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29949, "پیش پرداخت خرید خدمات", ParentDefaults.KolCoding.ClsKol29954, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29954)) + "105"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29948, "پیش پرداخت بیمه دارائیها", ParentDefaults.KolCoding.ClsKol29954, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29954)) + "106"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29947, "پیش پرداخت حسابرسی", ParentDefaults.KolCoding.ClsKol29954, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29954)) + "107"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29946, "پیش پرداخت مالیات", ParentDefaults.KolCoding.ClsKol29954, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29954)) + "108"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29945, "پیش پرداخت هزینه های تحقیق وتوسعه", ParentDefaults.KolCoding.ClsKol29954, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29954)) + "109"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29944, "پیش پرداخت اجاره", ParentDefaults.KolCoding.ClsKol29954, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29954)) + "110"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29943, "پیش پرداخت هزینه سود و کارمزد وامها", ParentDefaults.KolCoding.ClsKol29954, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29954)) + "111"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29942, "پیش پرداخت به پیمانکاران", ParentDefaults.KolCoding.ClsKol29954, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29954)) + "112"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein27, "ساختمانها", ParentDefaults.KolCoding.ClsKol6, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol6)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29915, "تاسیسات", ParentDefaults.KolCoding.ClsKol6, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol6)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein25, "ماشین آلات و تجهیزات", ParentDefaults.KolCoding.ClsKol6, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol6)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29914, "ابزار آلات و قالبها", ParentDefaults.KolCoding.ClsKol6, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol6)) + "104"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29913, "وسائط نقلیه", ParentDefaults.KolCoding.ClsKol6, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol6)) + "105"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein24, "اثاثیه و منصوبات", ParentDefaults.KolCoding.ClsKol6, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol6)) + "106"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29912, "لوازم ازمایشگاهی", ParentDefaults.KolCoding.ClsKol6, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol6)) + "107"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29911, "کنترل دارائیها - تنخواه", ParentDefaults.KolCoding.ClsKol6, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol6)) + "108"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29910, "کنترل دارائیها - انبار", ParentDefaults.KolCoding.ClsKol6, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol6)) + "109"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29908, "استهلاک انباشته ساختمانها", ParentDefaults.KolCoding.ClsKol29909, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29909)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29907, "استهلاک انباشته تاسیسات", ParentDefaults.KolCoding.ClsKol29909, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29909)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29906, "استهلاک انباشته ماشین آلات و تجهیزات", ParentDefaults.KolCoding.ClsKol29909, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29909)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29905, "استهلاک انباشته ابزار آلات و قالبها", ParentDefaults.KolCoding.ClsKol29909, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29909)) + "104"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29904, "استهلاک انباشته وسائط نقلیه", ParentDefaults.KolCoding.ClsKol29909, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29909)) + "105"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29903, "استهلاک انباشته اثاثیه و منصوبات", ParentDefaults.KolCoding.ClsKol29909, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29909)) + "106"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29902, "استهلاک انباشته لوازم آزمایشگاهی", ParentDefaults.KolCoding.ClsKol29909, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29909)) + "107"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein26, "زمین", ParentDefaults.KolCoding.ClsKol29901, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29901)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29890, "دارائیهای ثابت در جریان تکمیل", ParentDefaults.KolCoding.ClsKol29901, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29901)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29889, "ساختمانهای در دست تکمیل", ParentDefaults.KolCoding.ClsKol29901, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29901)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29888, "تاسیسات در دست تکمیل", ParentDefaults.KolCoding.ClsKol29901, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29901)) + "104"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29887, "ماشین آلات در دست تکمیل", ParentDefaults.KolCoding.ClsKol29901, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29901)) + "105"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29886, "ابزار آلات و قالبهای در دست تکمیل", ParentDefaults.KolCoding.ClsKol29901, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29901)) + "106"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29884, "سرمایه گذاری در شرکتهای تابعه", ParentDefaults.KolCoding.ClsKol29885, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29885)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29883, "سرمایه گذاری در شرکتهای وابسته", ParentDefaults.KolCoding.ClsKol29885, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29885)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29882, "سهام سایر شرکتها", ParentDefaults.KolCoding.ClsKol29885, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29885)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29881, "سپرده هاو مطالبات بلند مدت", ParentDefaults.KolCoding.ClsKol29885, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29885)) + "104"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29880, "وامهای اعطایی بلند مدت", ParentDefaults.KolCoding.ClsKol29885, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29885)) + "105"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29879, "سپرده های بلند مدت نزد بانکها", ParentDefaults.KolCoding.ClsKol29885, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29885)) + "106"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29877, "هزینه های تاسیس و قبل از بهره برداری", ParentDefaults.KolCoding.ClsKol29878, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29878)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29876, "هزینه سود و کارمزد وامهای بلند مدت", ParentDefaults.KolCoding.ClsKol29878, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29878)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29875, "هزینه های تحقیق و توسعه", ParentDefaults.KolCoding.ClsKol29878, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29878)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29872, "حق الامتیازها", ParentDefaults.KolCoding.ClsKol29873, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29873)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29871, "سرقفلی", ParentDefaults.KolCoding.ClsKol29873, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29873)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29870, "ودیعه آب", ParentDefaults.KolCoding.ClsKol29873, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29873)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29869, "ودیعه برق", ParentDefaults.KolCoding.ClsKol29873, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29873)) + "104"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29868, "ودیعه تلفن", ParentDefaults.KolCoding.ClsKol29873, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29873)) + "105"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29867, "ودیعه گاز", ParentDefaults.KolCoding.ClsKol29873, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29873)) + "106"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29866, "سایر ودایع", ParentDefaults.KolCoding.ClsKol29873, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29873)) + "107"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29865, "نرم افزارها", ParentDefaults.KolCoding.ClsKol29873, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29873)) + "108"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein28, "اشخاص (حساب های پرداختنی)", ParentDefaults.KolCoding.ClsKol29863, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29863)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29861, "شرکتها (حساب های پرداختنی)", ParentDefaults.KolCoding.ClsKol29863, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29863)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29860, "کالای امانی دیگران نزد ما", ParentDefaults.KolCoding.ClsKol29863, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29863)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29859, "معلق خرید", ParentDefaults.KolCoding.ClsKol29863, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29863)) + "104"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29858, "سایر حساب های پرداختنی تجاری", ParentDefaults.KolCoding.ClsKol29863, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29863)) + "105"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein10, "اسناد پرداختنی کوتاه مدت", ParentDefaults.KolCoding.ClsKol29857, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29857)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29855, "مالیات بر در آمد شرکت", ParentDefaults.KolCoding.ClsKol29856, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29856)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29854, "مالیات حقوق و دستمزد کارکنان", ParentDefaults.KolCoding.ClsKol29856, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29856)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29853, "مالیات تکلیفی اشخاص ثالث", ParentDefaults.KolCoding.ClsKol29856, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29856)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29852, "سازمان تامین اجتماعی – حق بیمه کارکنان", ParentDefaults.KolCoding.ClsKol29856, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29856)) + "104"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29851, "سازمان تامین اجتماعی – حق بیمه اشخاص ثالث", ParentDefaults.KolCoding.ClsKol29856, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29856)) + "105"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29850, "بیمه عمر و حوادث کارکنان", ParentDefaults.KolCoding.ClsKol29856, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29856)) + "106"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29849, "صندوق کار آموزی", ParentDefaults.KolCoding.ClsKol29856, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29856)) + "107"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29848, "حقوق ودستمزد پرداختنی", ParentDefaults.KolCoding.ClsKol29856, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29856)) + "108"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29847, "پیمانکاران", ParentDefaults.KolCoding.ClsKol29856, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29856)) + "109"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29846, "عیدی و پاداش پرداختنی", ParentDefaults.KolCoding.ClsKol29856, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29856)) + "110"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29845, "بهره وری تولید پرداختنی", ParentDefaults.KolCoding.ClsKol29856, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29856)) + "111"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29844, "هزینه های حسابرسی پرداختنی", ParentDefaults.KolCoding.ClsKol29856, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29856)) + "112"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29843, "عوارض شهرداری", ParentDefaults.KolCoding.ClsKol29856, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29856)) + "113"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29842, "هزینه های پرداختنی", ParentDefaults.KolCoding.ClsKol29856, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29856)) + "114"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29841, "روند حقوق", ParentDefaults.KolCoding.ClsKol29856, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29856)) + "115"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein49, "مالیات بر ارزش افزوده", ParentDefaults.KolCoding.ClsKol29856, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29856)) + "116"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29839, "سپرده های دریافتی مزایده و مناقصه", ParentDefaults.KolCoding.ClsKol29840, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29840)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29838, "سپرده های دریافتی حسن انجام کار", ParentDefaults.KolCoding.ClsKol29840, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29840)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29837, "سایر سپرده های دریافتی", ParentDefaults.KolCoding.ClsKol29840, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29840)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29835, "پیش دریافت فروش محصولات", ParentDefaults.KolCoding.ClsKol29836, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29836)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29834, "سایر پیش دریافتها", ParentDefaults.KolCoding.ClsKol29836, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29836)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29832, "ذخیره مالیات", ParentDefaults.KolCoding.ClsKol29833, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29833)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29830, "سود سهام پیشنهادی", ParentDefaults.KolCoding.ClsKol29831, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29831)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29829, "سود سهام پرداختنی", ParentDefaults.KolCoding.ClsKol29831, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29831)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29827, "وامهای دریافتی از بانکها - فروش اقساطی", ParentDefaults.KolCoding.ClsKol29828, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29828)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29826, "وامهای دریافتی از بانکها - سلف", ParentDefaults.KolCoding.ClsKol29828, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29828)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29824, "ذخیره مرخصی استفاده نشده", ParentDefaults.KolCoding.ClsKol29825, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29825)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29823, "ذخیره سایر هزینه های", ParentDefaults.KolCoding.ClsKol29825, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29825)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29822, "ذخیره بن کارگری", ParentDefaults.KolCoding.ClsKol29825, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29825)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29820, "اسنادپرداختنی بلند مدت", ParentDefaults.KolCoding.ClsKol29821, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29821)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29818, "حساب های پرداختنی بلند مدت", ParentDefaults.KolCoding.ClsKol29819, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29819)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29816, "وامهای پرداختنی بلند مدت - فروش اقساطی", ParentDefaults.KolCoding.ClsKol29817, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29817)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29815, "وامهای پرداختنی بلند مدت - سلف", ParentDefaults.KolCoding.ClsKol29817, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29817)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29813, "ذخیره مزایای پایان خدمت کارکنان", ParentDefaults.KolCoding.ClsKol29814, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29814)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29811, "سود ناشی از تسعیر بدهیهای بلند مدت ارزی", ParentDefaults.KolCoding.ClsKol29812, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29812)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein15, "سرمایه ابتدای دوره", ParentDefaults.KolCoding.ClsKol14, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol14)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29810, "سرمایه ثبت شده – سهام عادی با نام", ParentDefaults.KolCoding.ClsKol14, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol14)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29809, "سرمایه تعهد شده – سهام عادی با نام", ParentDefaults.KolCoding.ClsKol14, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol14)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29807, "اندوخته قانونی", ParentDefaults.KolCoding.ClsKol29808, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29808)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29805, "اندوخته سرمایه ای", ParentDefaults.KolCoding.ClsKol29806, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29806)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29804, "اندوخته توسعه و تکمیل", ParentDefaults.KolCoding.ClsKol29806, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29806)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29803, "اندوخته احتیاطی", ParentDefaults.KolCoding.ClsKol29806, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29806)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29802, "اندوخته جایگزین دارائیها", ParentDefaults.KolCoding.ClsKol29806, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29806)) + "104"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29801, "صرف سهام", ParentDefaults.KolCoding.ClsKol29806, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29806)) + "105"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29799, "سود (زیان ) انباشته", ParentDefaults.KolCoding.ClsKol29800, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29800)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29798, "تعدیلات سنواتی", ParentDefaults.KolCoding.ClsKol29800, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29800)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29796, "سود (زیان ) جاری", ParentDefaults.KolCoding.ClsKol29797, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29797)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29794, "تقسیم سود", ParentDefaults.KolCoding.ClsKol29795, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29795)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein16, "فروش ناخالص", ParentDefaults.KolCoding.ClsKol29793, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29793)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein38, "فروش خدمات", ParentDefaults.KolCoding.ClsKol29793, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29793)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein32, "برگشت از فروش", ParentDefaults.KolCoding.ClsKol29793, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29793)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein20, "تخفیفات نقدی فروش", ParentDefaults.KolCoding.ClsKol29793, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29793)) + "104"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29783, "سود و زیان فروش ضایعات", ParentDefaults.KolCoding.ClsKol19, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol19)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29782, "سایر درآمدها و هزینه های عملیاتی", ParentDefaults.KolCoding.ClsKol19, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol19)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein23, "درآمد حمل", ParentDefaults.KolCoding.ClsKol19, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol19)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29, "درآمد بهره", ParentDefaults.KolCoding.ClsKol29874, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29874)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29776, "اضافه انبار", ParentDefaults.KolCoding.ClsKol29874, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29874)) + "104"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein30, "سود حاصل از فروش زمین ، اثاثیه ، ماشین آلات و تجهیزات", ParentDefaults.KolCoding.ClsKol29874, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29874)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein35, "درآمد حساب سپرده گذاری", ParentDefaults.KolCoding.ClsKol29874, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29874)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29780, "قیمت تمام شده کالای فروش رفته", ParentDefaults.KolCoding.ClsKol29781, long.Parse(KolBusiness.Get(contextGuid, ParentDefaults.KolCoding.ClsKol29781).Code + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein17, "خرید ناخالص", ParentDefaults.KolCoding.ClsKol18, long.Parse(KolBusiness.Get(contextGuid, ParentDefaults.KolCoding.ClsKol18).Code + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein31, "هزینه حمل کالای خریداری شده", ParentDefaults.KolCoding.ClsKol18, long.Parse(KolBusiness.Get(contextGuid, ParentDefaults.KolCoding.ClsKol18).Code + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein33, "برگشت از خرید", ParentDefaults.KolCoding.ClsKol18, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol18)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein21, "تخفیفات نقدی خرید", ParentDefaults.KolCoding.ClsKol18, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol18)) + "104"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein51, "هزینه بازاریابی و پورسانت", ParentDefaults.KolCoding.ClsKol29991, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29991)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein48, "هزینه ضایعات غیر عملیاتی", ParentDefaults.KolCoding.ClsKol29991, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29991)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein34, "هزینه بهره", ParentDefaults.KolCoding.ClsKol29991, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29991)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29777, "کسر انبار", ParentDefaults.KolCoding.ClsKol29991, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29991)) + "104"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29997, "اسناد تضمینی شرکت نزد دیگران", ParentDefaults.KolCoding.ClsKol29999, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29999)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29996, "اسناد تضمینی دیگران نزد شرکت", ParentDefaults.KolCoding.ClsKol29999, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29999)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29994, "طرف حساب انتظامی دیگران نزد شرکت", ParentDefaults.KolCoding.ClsKol29998, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29998)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein29995, "طرف حساب انتظامی شرکت نزد دیگران", ParentDefaults.KolCoding.ClsKol29998, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29998)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein_HesabEntezami_Digaran, "حسابهای انتظامی دیگران نزد شرکت", ParentDefaults.KolCoding.ClsKol29999, 0, true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein_HesabEntezami_Ma, "حسابهای انتظامی شرکت نزد دیگران", ParentDefaults.KolCoding.ClsKol29999, 0, true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein3, "برداشت", ParentDefaults.KolCoding.ClsKol29779, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29779)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein11, "هزینه های عملیاتی", ParentDefaults.KolCoding.ClsKol29778, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol29778)) + "100"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein40, "مواد مستقیم", ParentDefaults.KolCoding.ClsKol39, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol39)) + "101"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein42, "کالای ساخته شده", ParentDefaults.KolCoding.ClsKol39, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol39)) + "102"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.CLSMoein43, "هزینه های تولید", ParentDefaults.KolCoding.ClsKol39, long.Parse((await GetKolCode(ParentDefaults.KolCoding.ClsKol39)) + "103"), true, "", ENMahiat.Moeenan, true, false, false),
            CreateMoeinInstance(contextGuid, ParentDefaults.MoeinCoding.clsMoeinPenalty, "درآمد حاصل از جریمه دیرکرد اقساط", ParentDefaults.KolCoding.ClsKol19, 0, true, "", ENMahiat.Moeenan, true, false, false)

            };
            // Returns every Moein in row order, including any null entries.
            return ret;
        }

        /// <summary>
        /// Builds up to seventeen Tafsil defaults with fixed Guids from ParentDefaults.TafsilCoding
        /// and code 0. CreatTafsilInstanceAsync checks the store for each one in turn, so the list
        /// holds only entries absent from the store, and it is empty when all are present. These
        /// existence checks run sequentially, one store round trip per row, before the list is
        /// complete.
        /// </summary>
        public async Task<List<TafsilBusiness>> ListTafsilAsync(string contextGuid)
        {
            // Every row passes code 0, status true, an empty description and System true. The null
            // filter removes two kinds of entry alike: those already stored and those whose lookup
            // or construction threw. A caller cannot tell these two cases apart from the result.
            // The null-conditional applies to a list just created and never null.
            var ret = new List<TafsilBusiness>
            {
                await CreatTafsilInstanceAsync(contextGuid, ParentDefaults.TafsilCoding.CLSTafsil29775, "برگشت از خرید", 0, true, "", true),
                await CreatTafsilInstanceAsync(contextGuid, ParentDefaults.TafsilCoding.CLSTafsil29774, "تخفیفات نقدی خرید", 0, true, "", true),
                await CreatTafsilInstanceAsync(contextGuid, ParentDefaults.TafsilCoding.CLSTafsil29773, "مالیات بر ارزش افزوده", 0, true, "", true),
                await CreatTafsilInstanceAsync(contextGuid, ParentDefaults.TafsilCoding.CLSTafsil29772, "عوارض شهرداری", 0, true, "", true),
                await CreatTafsilInstanceAsync(contextGuid, ParentDefaults.TafsilCoding.CLSTafsil29771, "هزینه حمل کالای خریداری شده", 0, true, "", true),
                await CreatTafsilInstanceAsync(contextGuid, ParentDefaults.TafsilCoding.CLSTafsil29770, "برگشت از فروش", 0, true, "", true),
                await CreatTafsilInstanceAsync(contextGuid, ParentDefaults.TafsilCoding.CLSTafsil29769, "تخفیفات نقدی فروش", 0, true, "", true),
                await CreatTafsilInstanceAsync(contextGuid, ParentDefaults.TafsilCoding.CLSTafsil29768, "خرید", 0, true, "", true),
                await CreatTafsilInstanceAsync(contextGuid, ParentDefaults.TafsilCoding.CLSTafsil29767, "فروش", 0, true, "", true),
                await CreatTafsilInstanceAsync(contextGuid, ParentDefaults.TafsilCoding.CLSTafsil29766, "اسناد دریافتنی نزد صندوق", 0, true, "", true),
                await CreatTafsilInstanceAsync(contextGuid, ParentDefaults.TafsilCoding.CLSTafsil29765, "اسناد پرداختنی کوتاه مدت", 0, true, "", true),
                await CreatTafsilInstanceAsync(contextGuid, ParentDefaults.TafsilCoding.CLSTafsil44, "هزینه های تولید", 0, true, "", true),
                await CreatTafsilInstanceAsync(contextGuid, ParentDefaults.TafsilCoding.CLSTafsil4400, "هزینه کارمزد", 0, true, "", true),
                await CreatTafsilInstanceAsync(contextGuid, ParentDefaults.TafsilCoding.CLSTafsil440, "درآمد بهره", 0, true, "", true),
                await CreatTafsilInstanceAsync(contextGuid, ParentDefaults.TafsilCoding.CLSTafsilTolidMahsolGuid, "کالای ساخته شده", 0, true, "", true),
                await CreatTafsilInstanceAsync(contextGuid, ParentDefaults.TafsilCoding.CLSTafsilTolidMavadGuid, "مواد مستقیم", 0, true, "", true),
                await CreatTafsilInstanceAsync(contextGuid, ParentDefaults.TafsilCoding.CLSTafsilZayeat, "هزینه ضایعات عملیاتی", 0, true, "", true)
            }?.Where(p => p != null).ToList();


            // The list is already free of nulls and holds only the entries that still need
            // creating.
            return ret;

        }

        /// <summary>
        /// Builds nine Hazine Tafsil entries from names alone. There is no store lookup and no
        /// duplicate check, so running this again for a context that already has them yields more
        /// objects with the same names and new Guids. Each entry has code 0.
        /// </summary>
        public async Task<List<TafsilBusiness>> ListHazineAsync(string contextGuid)
        {
            // The helper contains no await, so each awaited task is already complete and the list
            // builds synchronously. Adding an entry only needs another name here; Guid, group and
            // type come from the helper.
            var ret = new List<TafsilBusiness>
            {
                await CreateHazineInstanceAsync(contextGuid, "1 هزینه های متفرقه"),
                await CreateHazineInstanceAsync(contextGuid, "هزینه آب"),
                await CreateHazineInstanceAsync(contextGuid, "هزینه برق"),
                await CreateHazineInstanceAsync(contextGuid, "هزینه گاز"),
                await CreateHazineInstanceAsync(contextGuid, "هزینه تلفن"),
                await CreateHazineInstanceAsync(contextGuid, "هزینه اجاره"),
                await CreateHazineInstanceAsync(contextGuid, "هزینه حمل"),
                await CreateHazineInstanceAsync(contextGuid, "هزینه حقوق پرسنل"),
                await CreateHazineInstanceAsync(contextGuid, "هزینه بیمه")
            }?.Where(p => p != null).ToList();

            // The result holds at most nine non-null entries, fewer only if construction threw.
            return ret;
        }

        /// <summary>
        /// Builds one Kol from the row's values and never touches the store. Guid, Name and
        /// Description are set in the initializer; the group is set afterwards through SetGroupGuid
        /// with the caller's EnSystem, and then the code and flags are assigned. DateM and Modified
        /// come from two separate DateTime.Now reads of local time, so they can differ by a few
        /// ticks. Any exception in this sequence is logged and turned into null.
        /// </summary>
        private KolBusiness CreateKolInstance(string contextGuid, Guid guid, string name, Guid groupGuid, int code,
            bool st, string description, ENMahiat mahiat, bool system, EnSystem enSystem)
        {
            try
            {
                var kol = new KolBusiness(contextGuid)
                {
                    Name = name,
                    Description = description,
                    Guid = guid
                };
                // The group Guid reaches the object only through this call, paired with the
                // EnSystem that GetListKolAsync received. If this call throws, the Kol is dropped
                // as a null.
                kol.SetGroupGuid(enSystem, groupGuid);
                // The literal row code is stored here and becomes the prefix for child Moein codes
                // once the Kol is stored and read back by GetKolCode.
                kol.Code = code;
                kol.Status = st;
                kol.DateM = DateTime.Now;
                kol.System = system;
                kol.Modified = DateTime.Now;
                // Every Kol built here starts as NotExist, the same status given to Moein and
                // Tafsil objects in this class.
                kol.ServerStatus = ServerStatusForClient.NotExist;
                return kol;
            }
            catch (Exception e)
            {
                // The exception is logged with an empty message, so the log entry shows only the
                // exception.
                Log.Error(e, "");
                // Returning null instead of throwing lets the remaining rows in ListKolAsync still
                // be built; the wrapper filters out this entry.
                return null;
            }
        }
        /// <summary>
        /// Returns null when a Tafsil with this Guid is already stored, and otherwise builds a new
        /// one in the Others Tafsil group with HesabTypeThree. The existence check always passes
        /// EnSystem.SaleOrder, whatever the context. A lookup that throws is also logged and
        /// returns null, so the entry is then left out rather than added.
        /// </summary>
        private static async Task<TafsilBusiness> CreatTafsilInstanceAsync(string contextGuid, Guid guid, string name,
            long code, bool st, string description, bool system)
        {
            try
            {
                // This is the only store access in the Tafsil path. It is what makes repeated
                // calls produce only the defaults that do not yet exist.
                var obj = await TafsilBusiness.GetAsync(contextGuid, EnSystem.SaleOrder, guid);
                // Skipping needs both a non-null result and an equal Guid. If the lookup returns
                // an object with a different Guid, a new instance is still built.
                if (obj != null && obj.Guid == guid)
                    return null;

                // Name, status, description, Guid, System flag and code all come from the caller's
                // row; the group and HType are fixed for every default Tafsil. DateM and Modified
                // are two separate local-time reads.
                return new TafsilBusiness(contextGuid)
                {
                    Name = name,
                    Status = st,
                    Description = description,
                    Guid = guid,
                    DateM = DateTime.Now,
                    TafsilGroupGuid = ParentDefaults.TafsilLevelGuids.Others,
                    System = system,
                    HType = HesabType.HesabTypeThree,
                    Modified = DateTime.Now,
                    ServerStatus = ServerStatusForClient.NotExist,
                    Code = code
                };
            }
            catch (Exception e)
            {
                // This covers exceptions from both the store lookup and object construction,
                // logged with an empty message.
                Log.Error(e, "");
                // The caller's null filter drops this entry, exactly as it drops one that already
                // exists.
                return null;
            }
        }
        /// <summary>
        /// Builds one Hazine Tafsil from a name. There is no await, so the method completes
        /// synchronously. Each call assigns a new random Guid and fixes the group to Hazineha,
        /// HType to HesabTypeTwo, code to 0 and status and System to true. The same name passed
        /// twice therefore gives two objects with different Guids.
        /// </summary>
        private static async Task<TafsilBusiness> CreateHazineInstanceAsync(string contextGuid, string name)
        {
            try
            {
                // The new Guid makes this object's identity unique to this call; nothing links it
                // to earlier entries with the same name.
                return new TafsilBusiness(contextGuid)
                {
                    Name = name,
                    Status = true,
                    Description = "",
                    Guid = Guid.NewGuid(),
                    DateM = DateTime.Now,
                    TafsilGroupGuid = ParentDefaults.TafsilLevelGuids.Hazineha,
                    System = true,
                    HType = HesabType.HesabTypeTwo,
                    Modified = DateTime.Now,
                    ServerStatus = ServerStatusForClient.NotExist,
                    Code = 0
                };
            }
            catch (Exception e)
            {
                // Exceptions from building the object are logged with an empty message.
                Log.Error(e, "");
                // Returning null lets the other Hazine rows still be built; ListHazineAsync
                // removes the null.
                return null;
            }
        }

        /// <summary>
        /// Builds one Moein from values already computed by the caller. The code arrives finished,
        /// so long.Parse and the Kol lookups run before this method, and their exceptions are not
        /// caught here. Peygiri and Tedadi are both false in every row of GetListMoeinAsync, and
        /// Mahiat is always ENMahiat.Moeenan. DateM and Modified come from two separate
        /// DateTime.Now reads.
        /// </summary>
        private static MoeinBusiness CreateMoeinInstance(string contextGuid, Guid guid, string name, Guid kolGuid,
            long code, bool st, string description, ENMahiat mahiat, bool system, bool peygiri, bool tedadi)
        {
            try
            {
                // KolGuid links this Moein to its parent Kol by Guid only. The Kol's code is
                // already baked into Code, so a later change to the Kol code does not update this
                // object.
                return new MoeinBusiness(contextGuid)
                {
                    Guid = guid,
                    Name = name,
                    KolGuid = kolGuid,
                    Status = st,
                    Description = description,
                    Mahiat = mahiat,
                    System = system,
                    Peygiri = peygiri,
                    Tedadi = tedadi,
                    DateM = DateTime.Now,
                    Modified = DateTime.Now,
                    ServerStatus = ServerStatusForClient.NotExist,
                    Code = code
                };
            }
            catch (Exception e)
            {
                // The error is logged with an empty message. Unlike ListTafsilAsync and
                // ListHazineAsync, GetListMoeinAsync keeps the resulting null, and only the public
                // wrapper filters it.
                Log.Error(e, "");
                // A null here leaves a gap only in the builder's list; GetListMoeinAsync with no
                // arguments removes it.
                return null;
            }
        }
        #endregion
    }
}
