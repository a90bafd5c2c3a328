/*
 * Builds and hands out lists of account entities for one context, and looks up the codes of Kol
 * entities through a cache. The context id is given once to the constructor and passed to every
 * lookup. The public GetList methods call a list builder and drop null elements; when the builder
 * returns null, they return null. ListKol builds a fixed set of KolBusiness instances, each tagged
 * with a group Guid and a four-digit code. GetKolCode reads a Kol's Code from a per-instance
 * concurrent cache and loads it through KolBusiness.GetAsync when the cache has no entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;

namespace Fendador
{
    public partial class CodingHesab
    {
        /// <summary>
        /// The context id every lookup in this class runs against; the private setter means only
        /// this class's code can change it, and the constructor sets it.
        /// </summary>
        public string ContextGuid { get; private set; }
        /// <summary>
        /// Per-instance cache from Kol Guid to its code, filled by GetKolCode; a concurrent
        /// dictionary so overlapping async calls can read and add without extra locking.
        /// </summary>
        System.Collections.Concurrent.ConcurrentDictionary<Guid, long> _kolDic = new System.Collections.Concurrent.ConcurrentDictionary<Guid, long>();
        public CodingHesab(string contextGuid) { ContextGuid = contextGuid; }

        #region GetList

        /// <summary>
        /// Passes ContextGuid to ListTafsilAsync; the null-conditional makes a null result come
        /// back as null instead of throwing, and otherwise null elements are skipped lazily as the
        /// result is enumerated.
        /// </summary>
        public async Task<IEnumerable<TafsilBusiness>> GetListTafsilAsync()
        {
            // ConfigureAwait(false) lets the continuation run on any thread, so the method does
            // not need the caller's synchronization context.
            return (await ListTafsilAsync(ContextGuid).ConfigureAwait(false))?.Where(p => p != null);
        }
        /// <summary>
        /// Calls the overload of the same name that takes a string, not itself, because ContextGuid
        /// is a string; null handling matches GetListTafsilAsync.
        /// </summary>
        public async Task<IEnumerable<MoeinBusiness>> GetListMoeinAsync()
        {
            return (await GetListMoeinAsync(ContextGuid).ConfigureAwait(false))?.Where(p => p != null);
        }
        /// <summary>
        /// Synchronous path: builds the Kol list for the given system using this instance's
        /// ContextGuid.
        /// </summary>
        public IEnumerable<KolBusiness> GetListKol(EnSystem system)
        {
            var res= ListKol(ContextGuid, system);
            // A null list is returned as null rather than as an empty sequence, matching the async
            // getters.
            if (res == null) return null;
            return res.Where(p => p != null);

        }
        /// <summary>
        /// Same pattern as GetListKol for the list returned by ListHazine, without a system
        /// argument.
        /// </summary>
        public IEnumerable<TafsilBusiness> GetListHazine()
        {
            var res = ListHazine(ContextGuid);
            if (res == null) return null;
            return res.Where(p => p != null);
        }

        #endregion
        #region Safe Kols


        /// <summary>
        /// Returns a new list on every call, built in initializer order, which is not numeric
        /// order: 8101 comes after 9201. The code's leading digits follow the group passed with it.
        /// For example, 1100–1107 go with DarayiJari, 1201–1206 with DarayiGheyreJari, 2101–2109
        /// with BedehiJari, 2201–2205 with BedehiGheyreJari, and 3101–3108 with
        /// HoghooghSahebanSaham. The other codes pair as 6101–6102 with Hazine, 7101–7105 with
        /// Daramad, 8101 with HesabSanati, 9102 with HesabEntezami and 9201 with
        /// TarafHesabEntezami.
        /// </summary>
        public List<KolBusiness> ListKol(string contextGuid, EnSystem system)
        {
            // Each entry passes the contextGuid parameter and system straight through, and every
            // entry gives the same true, empty string, ENMahiat.HesabDefault and true for the
            // remaining arguments; only the Kol coding constant, the name, the group and the code
            // differ.
            return new List<KolBusiness>()
            {
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol36, $"{Utilities.GetTranslate("[موجودی نقد و بانک]")}", ParentDefaults.HesabGroupGuids.DarayiJari, 1100, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29983, $"{Utilities.GetTranslate("[سپرده های کوتاه مدت]")}", ParentDefaults.HesabGroupGuids.DarayiJari, 1101, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol8, $"{Utilities.GetTranslate("[اسناد دریافتنی]")}", ParentDefaults.HesabGroupGuids.DarayiJari, 1102, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29974, $"{Utilities.GetTranslate("[حساب های دریافتنی تجاری]")}", ParentDefaults.HesabGroupGuids.DarayiJari, 1103, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29970, $"{Utilities.GetTranslate("[سایر حساب های دریافتنی]")}", ParentDefaults.HesabGroupGuids.DarayiJari, 1104, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29961, $"{Utilities.GetTranslate("[سرمایه گذاری های کوتاه مدت]")}", ParentDefaults.HesabGroupGuids.DarayiJari, 1105, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29958, $"{Utilities.GetTranslate("[موجودی مواد و کالا]")}", ParentDefaults.HesabGroupGuids.DarayiJari, 1106, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29954, $"{Utilities.GetTranslate("[سفارشات و پیش پرداخت ها]")}", ParentDefaults.HesabGroupGuids.DarayiJari, 1107, true, "", ENMahiat.HesabDefault,true,system),

                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol6, $"{Utilities.GetTranslate("[اموال ، ماشین آلات وتجهیزات]")}", ParentDefaults.HesabGroupGuids.DarayiGheyreJari, 1201, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29909, $"{Utilities.GetTranslate("[استهلاک انباشته اموال ، ماشین آلات وتجهیزات]")}", ParentDefaults.HesabGroupGuids.DarayiGheyreJari, 1202, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29901, $"[زمین]", ParentDefaults.HesabGroupGuids.DarayiGheyreJari, 1203, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29885, $"{Utilities.GetTranslate("[سرمایه کذاری های بلند مدت]")}", ParentDefaults.HesabGroupGuids.DarayiGheyreJari, 1204, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29878, $"{Utilities.GetTranslate("[هزینه سنوات آتی (مخارج انتقالی به دوره های آتی)]")}", ParentDefaults.HesabGroupGuids.DarayiGheyreJari, 1205, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29873, $"{Utilities.GetTranslate("[سایر دارائیها]")}", ParentDefaults.HesabGroupGuids.DarayiGheyreJari, 1206, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29863, $"{Utilities.GetTranslate("[حساب های پرداختنی تجاری]")}", ParentDefaults.HesabGroupGuids.BedehiJari, 2101, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29857, $"{Utilities.GetTranslate("[اسناد پرداختنی کوتاه مدت]")}", ParentDefaults.HesabGroupGuids.BedehiJari, 2102, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29856, $"{Utilities.GetTranslate("[سایر حساب های پرداختنی]")}", ParentDefaults.HesabGroupGuids.BedehiJari, 2103, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29840, $"{Utilities.GetTranslate("[سپرده های دریافتی]")}", ParentDefaults.HesabGroupGuids.BedehiJari, 2104, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29836, $"{Utilities.GetTranslate("[سفارشات و پیش دریافت ها]")}", ParentDefaults.HesabGroupGuids.BedehiJari, 2105, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29833, $"{Utilities.GetTranslate("[ذخیره مالیات]")}", ParentDefaults.HesabGroupGuids.BedehiJari, 2106, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29831, $"{Utilities.GetTranslate("[سود سهام پیشنهادی وپرداختنی]")}", ParentDefaults.HesabGroupGuids.BedehiJari, 2107, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29828, $"{Utilities.GetTranslate("[تسهیلات و اعتبارات مالی دریافتی]")}", ParentDefaults.HesabGroupGuids.BedehiJari, 2108, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29825, $"{Utilities.GetTranslate("[سایر ذخایر]")}", ParentDefaults.HesabGroupGuids.BedehiJari, 2109, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29821, $"{Utilities.GetTranslate("[اسناد پرداختنی بلند مدت]")}", ParentDefaults.HesabGroupGuids.BedehiGheyreJari, 2201, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29819, $"{Utilities.GetTranslate("[حساب های پرداختنی بلند مدت]")}", ParentDefaults.HesabGroupGuids.BedehiGheyreJari, 2202, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29817, $"{Utilities.GetTranslate("[تسهیلات مالی دریافتی بلند مدت]")}", ParentDefaults.HesabGroupGuids.BedehiGheyreJari, 2203, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29814, $"{Utilities.GetTranslate("[ذخیره مزایای پایان خدمت کارکنان]")}", ParentDefaults.HesabGroupGuids.BedehiGheyreJari, 2204, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29812, $"{Utilities.GetTranslate("[در آمدهای انتفالی به دوره های آتی]")}", ParentDefaults.HesabGroupGuids.BedehiGheyreJari, 2205, true, "", ENMahiat.HesabDefault,true,system),

                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol14, $"{Utilities.GetTranslate("[سرمایه]")}", ParentDefaults.HesabGroupGuids.HoghooghSahebanSaham, 3101, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29808, $"{Utilities.GetTranslate("[اندوخته قانونی]")}", ParentDefaults.HesabGroupGuids.HoghooghSahebanSaham, 3102, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29806, $"{Utilities.GetTranslate("[سایر اندوخته ها وصرف سهام]")}", ParentDefaults.HesabGroupGuids.HoghooghSahebanSaham, 3103, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29800, $"{Utilities.GetTranslate("[سود (زیان ) انباشته]")}", ParentDefaults.HesabGroupGuids.HoghooghSahebanSaham, 3104, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29797, $"{Utilities.GetTranslate("[سود (زیان ) جاری]")}", ParentDefaults.HesabGroupGuids.HoghooghSahebanSaham, 3105, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29795, $"{Utilities.GetTranslate("[تقسیم سود]")}", ParentDefaults.HesabGroupGuids.HoghooghSahebanSaham, 3106, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29779, $"{Utilities.GetTranslate("[برداشت]")}", ParentDefaults.HesabGroupGuids.HoghooghSahebanSaham, 3107, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol3108, $"{Utilities.GetTranslate("[افزایش سرمایه درجریان]")}", ParentDefaults.HesabGroupGuids.HoghooghSahebanSaham, 3108, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29778, $"{Utilities.GetTranslate("[هزینه های عملیاتی]")}", ParentDefaults.HesabGroupGuids.Hazine, 6101, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29991, $"{Utilities.GetTranslate("[هزینه های غیر عملیاتی]")}", ParentDefaults.HesabGroupGuids.Hazine, 6102, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29793, $"{Utilities.GetTranslate("[فروش و مرجوعی]")}", ParentDefaults.HesabGroupGuids.Daramad, 7101, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol19, $"{Utilities.GetTranslate("[سایر درآمد ها و هزینه های عملیاتی]")}", ParentDefaults.HesabGroupGuids.Daramad, 7102, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29874, $"{Utilities.GetTranslate("[سایر درآمد ها و هزینه های غیر عملیاتی]")}", ParentDefaults.HesabGroupGuids.Daramad, 7103, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29781, $"{Utilities.GetTranslate("[قیمت تمام شده کالای فروش رفته]")}", ParentDefaults.HesabGroupGuids.Daramad, 7104, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol18, $"{Utilities.GetTranslate("[خرید و مرجوعی]")}", ParentDefaults.HesabGroupGuids.Daramad, 7105, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29999, $"{Utilities.GetTranslate("[حساب های انتظامی]")}", ParentDefaults.HesabGroupGuids.HesabEntezami, 9102, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol29998, $"{Utilities.GetTranslate("[طرف حساب های انتظامی]")}", ParentDefaults.HesabGroupGuids.TarafHesabEntezami, 9201, true, "", ENMahiat.HesabDefault,true,system),
                CreateKolInstance(contextGuid,ParentDefaults.KolCoding.ClsKol39, $"{Utilities.GetTranslate("[تولید]")}", ParentDefaults.HesabGroupGuids.HesabSanati, 8101, true, "", ENMahiat.HesabDefault,true,system),

            };
        }
        /// <summary>
        /// Cache-aside lookup: the dictionary is checked first, and the entity is loaded from
        /// KolBusiness only on a miss. On any failure, 0 is returned.
        /// </summary>
        private async Task<long> GetKolCode(Guid kolGuid)
        {
            // Stays 0 when the cache has no entry and the load fails, so 0 is what callers receive
            // on failure.
            long res = 0;
            try
            {
                // On a miss, TryGetValue sets res to the default of long, which is 0; that is why
                // the next check works.
                _kolDic.TryGetValue(kolGuid, out res);

                // A cached code of 0 looks the same as a miss, so such a Kol is fetched again on
                // every call. TryAdd then leaves the existing entry in place.
                if (res == 0)
                {
                    // Uses this instance's ContextGuid, not a parameter. If b comes back null,
                    // reading b.Code throws, the catch below logs it, and res is still 0 because
                    // the assignment never completed.
                    var b = await KolBusiness.GetAsync(ContextGuid, kolGuid).ConfigureAwait(false);
                    res = b.Code;
                    // TryAdd rather than the indexer: if a concurrent call stored the same Guid
                    // first, the existing value is kept and false is returned, while this call
                    // still returns the code it fetched itself.
                    _kolDic.TryAdd(kolGuid, res);
                }
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, so callers never see it and cannot tell a
                // failed load from a code of 0.
                WebErrorLog.Instance.StartLog(e);
            }
            // Returns either the cached code, the freshly loaded code, or 0 after a failure.
            return res;
        }
        #endregion


    }
}
