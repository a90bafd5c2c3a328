/*
 * Builds the default accounting entries for one context without saving them. ListTafsilAsync
 * creates a fixed set of system detail accounts under the Others group, each with a preset Guid,
 * and skips any whose Guid is already stored. ListHazine creates expense entries under the
 * Hazineha group. Both lists come from private factories that log any exception and return null,
 * and both methods then remove the nulls. CreateMoeinInstanceAsync is the one factory that logs
 * and then rethrows instead.
 */
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Fendador
{
    public partial class CodingHesab
    {
        /// <summary>
        /// Each entry is awaited in turn, in the order written, so there is one store lookup per
        /// entry and the lookups never overlap. Every entry gets code 0, status true, system true
        /// and an empty description. An entry already in the store comes back null and is filtered
        /// out, so the result holds only the accounts still missing.
        /// </summary>
        public async Task<List<TafsilBusiness>> ListTafsilAsync(string contextGuid)
        {
            List<TafsilBusiness> tafsils = new List<TafsilBusiness>
            {
                //برگشت از خرید
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsil29775,
                    PacketParser.Utilities.GetTranslate("[برگشت از خرید]"),
                    0, true, "",
                    true).ConfigureAwait(false)
                ),
                //تخفیفات نقدی خرید
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsil29774,
                    PacketParser.Utilities.GetTranslate("[تخفیفات نقدی خرید]"),
                    0, true, "",
                    true).ConfigureAwait(false)
                ),
                //مالیات بر ارزش افزوده
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsil29773,
                    PacketParser.Utilities.GetTranslate("[مالیات بر ارزش افزوده]"),
                    0, true, "",
                    true).ConfigureAwait(false)
                ),
                 //عوارض شهرداری
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsil29772,
                    PacketParser.Utilities.GetTranslate("[عوارض شهرداری]"),
                    0, true, "",
                    true).ConfigureAwait(false)
                ),
                 //هزینه حمل کالای خریداری شده
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsil29771,
                    PacketParser.Utilities.GetTranslate("[هزینه حمل کالای خریداری شده]"),
                    0, true, "",
                    true).ConfigureAwait(false)
                ),
                 //برگشت از فروش
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsil29770,
                    PacketParser.Utilities.GetTranslate("[برگشت از فروش]"),
                    0, true, "",
                    true).ConfigureAwait(false)
                ),
                //تخفیفات نقدی فروش
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsil29769,
                    PacketParser.Utilities.GetTranslate("[تخفیفات نقدی فروش]"),
                    0, true, "",
                    true).ConfigureAwait(false)
                ),

                //خرید
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsil29768,
                    PacketParser.Utilities.GetTranslate("[خرید]"),
                    0, true, "",
                    true).ConfigureAwait(false)
                ),
                //فروش
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsil29767,
                    PacketParser.Utilities.GetTranslate("[فروش]"),
                    0, true, "",
                    true).ConfigureAwait(false)
                ),

                //اسناد دریافتنی نزد صندوق
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsil29766,
                    PacketParser.Utilities.GetTranslate("[اسناد دریافتنی نزد صندوق]"),
                    0, true, "",
                    true).ConfigureAwait(false)
                ),
                //اسناد پرداختنی کوتاه مدت
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsil29765,
                    PacketParser.Utilities.GetTranslate("[اسناد پرداختنی کوتاه مدت]"),
                    0, true, "",
                    true).ConfigureAwait(false)
                ),

                //هزینه های تولید
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsil44,
                    PacketParser.Utilities.GetTranslate("[هزینه های تولید]"),
                    0, true, "",
                    true).ConfigureAwait(false)
                ),
                //هزینه کارمزد معاملات بانکی
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsil4400,
                    PacketParser.Utilities.GetTranslate("[هزینه کارمزد]"),
                    0, true, "",
                    true).ConfigureAwait(false)
                ),
                // درآمد بهره حساب جاری
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsil440,
                    PacketParser.Utilities.GetTranslate("[درآمد بهره]"),
                    0, true, "",
                    true).ConfigureAwait(false)
                ),
                //کالای ساخته شده
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsilTolidMahsolGuid,
                    PacketParser.Utilities.GetTranslate("[کالای ساخته شده]"),
                    0, true, "",
                    true).ConfigureAwait(false)
                ),
                // مواد مستقیم
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsilTolidMavadGuid,
                    PacketParser.Utilities.GetTranslate("[مواد مستقیم]"),
                    0, true, "",
                    true).ConfigureAwait(false)
                ),
                //هزینه ضایعات عملیاتی
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.CLSTafsilZayeat,
                    PacketParser.Utilities.GetTranslate("[هزینه ضایعات عملیاتی]"),
                    0, true, "",
                    true).ConfigureAwait(false)
                ),
                //پیش فروش کالا
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.clsTafsilProductPreOrder,
                    PacketParser.Utilities.GetTranslate("پیش فروش کالا"),
                    0, true, "",
                    true).ConfigureAwait(false)
                ),
                 //پیش خرید کالا
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.clsTafsilProductPrePurchase,
                    PacketParser.Utilities.GetTranslate("پیش خرید کالا"),
                    0, true, "",
                    true).ConfigureAwait(false)
                ),
                   //موجودی کالا
                (await CreatTafsilInstanceAsync(contextGuid,
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.clsTafsilInventory,
                    PacketParser.Utilities.GetTranslate("موجودی کالا"),
                    0, true, "",
                    true).ConfigureAwait(false)
                )
            };

            // tafsils is never null here, so the null-conditional operators have no effect. The
            // filter drops entries that already exist and entries that failed, and can return an
            // empty list when all of them exist.
            return tafsils?.Where(p => p != null)?.ToList();
        }

        /// <summary>
        /// Unlike ListTafsilAsync, no store lookup is made, so existing entries are not detected.
        /// The first nine entries pass no Guid and receive a fresh random one on every call, so two
        /// calls give those nine different Guids. The last six pass fixed Guids from TafsilCoding.
        /// </summary>
        public List<TafsilBusiness> ListHazine(string contextGuid)
        {
            List<TafsilBusiness> hazineha = new List<TafsilBusiness>
            {
                 CreateHazineInstance(contextGuid,
                    PacketParser.Utilities.GetTranslate("[1 هزینه های متفرقه]")),
                 CreateHazineInstance(contextGuid,
                    PacketParser.Utilities.GetTranslate("[هزینه آب]")),
                 CreateHazineInstance(contextGuid,
                    PacketParser.Utilities.GetTranslate("[هزینه برق]")),
                 CreateHazineInstance(contextGuid,
                    PacketParser.Utilities.GetTranslate("[هزینه گاز]")),
                 CreateHazineInstance(contextGuid,
                    PacketParser.Utilities.GetTranslate("[هزینه تلفن]")),
                 CreateHazineInstance(contextGuid,
                    PacketParser.Utilities.GetTranslate("[هزینه اجاره]")),
                 CreateHazineInstance(contextGuid,
                    PacketParser.Utilities.GetTranslate("[هزینه حمل]")),
                 CreateHazineInstance(contextGuid,
                    PacketParser.Utilities.GetTranslate("[هزینه حقوق پرسنل]")),
                 CreateHazineInstance(contextGuid,
                    PacketParser.Utilities.GetTranslate("[هزینه بیمه]")),
                 CreateHazineInstance(contextGuid,
                    PacketParser.Utilities.GetTranslate("[کمک هزینه اقلام مصرفی خوار و بار (بن)]"),
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.clsTafsilBon),
                 CreateHazineInstance(contextGuid,
                    PacketParser.Utilities.GetTranslate("[حق مسکن]"),
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.clsTafsilMaskan),
                 CreateHazineInstance(contextGuid,
                    PacketParser.Utilities.GetTranslate("[کمک هزینه عائله مندی]"),
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.clsTafsilAeleMandi),
                 CreateHazineInstance(contextGuid,
                    PacketParser.Utilities.GetTranslate("[حق اولاد]"),
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.clsTafsilOlad),
                 CreateHazineInstance(contextGuid,
                    PacketParser.Utilities.GetTranslate("[پایه سنوات تجمیعی]"),
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.clsTafsilSanavat),
                 CreateHazineInstance(contextGuid,
                    PacketParser.Utilities.GetTranslate("[هزینه بیمه بیکاری]"),
                    PacketParser.DefaultsCoding.ParentDefaults.TafsilCoding.clsTafsilBimeBikari)
            };

            // Only entries whose construction threw, and so came back null, are removed here.
            return hazineha?.Where(p => p != null)?.ToList();
        }

        /// <summary>
        /// The mahiat argument sets the nature of the new item.
        /// </summary>
        private KolBusiness CreateKolInstance(string contextGuid, Guid guid, string name, Guid groupGuid, int code,
            bool st, string description, ENMahiat mahiat,
            bool system,
            EnSystem enSystem)
        {
            // Unlike the other factories, this one is an instance method. Name, Description, Guid
            // and Mahiat are set in the initializer. Any exception, including one from
            // SetGroupGuid, is logged and the method returns null.
            try
            {
                KolBusiness item = new KolBusiness(contextGuid)
                {
                    Name = name,
                    Description = description,
                    Guid = guid,
                    Mahiat = mahiat
                };
                // The group Guid is assigned through SetGroupGuid, which also receives enSystem,
                // rather than through a plain property.
                item.SetGroupGuid(enSystem, groupGuid);
                item.Code = code;
                item.Status = st;
                // DateM and Modified each read DateTime.Now separately, so they can differ by a
                // few ticks.
                item.DateM = DateTime.Now;
                item.System = system;
                item.Modified = DateTime.Now;
                item.ServerStatus = 0;
                return item;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }

        private async static Task<TafsilBusiness> CreatTafsilInstanceAsync(string contextGuid, Guid guid, string name,
            long code, bool st
            , string description,
            bool system)
        {
            try
            {
                // The lookup is always made under EnSystem.HesabdariMohases, whichever system the
                // caller has in mind.
                var find = await TafsilBusiness.GetAsync(contextGuid, PacketParser.Entities.EnSystem.HesabdariMohases, guid).ConfigureAwait(false);

                // Creation is skipped only when the found item carries the same Guid; a non-null
                // result with another Guid still lets a new item be built.
                if (find != null && find.Guid == guid)
                {
                    return null;
                }

                // New detail accounts always go to the Others group with HType Sarfaslha; code is
                // a long, though every shown caller passes 0.
                TafsilBusiness item = new TafsilBusiness(contextGuid)
                {
                    Name = name,
                    Status = st,
                    Description = description,
                    Guid = guid,
                    DateM = DateTime.Now,
                    TafsilGroupGuid = PacketParser.DefaultsCoding.ParentDefaults.TafsilLevelGuids.Others,
                    System = system,
                    HType = PacketParser.Entities.HesabType.Sarfaslha,
                    Modified = DateTime.Now,
                    ServerStatus = 0,
                    Code = code
                };
                return item;
            }
            catch (Exception ex)
            {

                // Because failure also returns null, the caller cannot tell a failed build from an
                // account that already exists; both are dropped.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// Builds an expense entry with no store lookup, always active and marked as a system
        /// entry, with code 0, an empty description and HType Hazine, in the Hazineha group.
        /// </summary>
        private static TafsilBusiness CreateHazineInstance(string contextGuid, string name, Guid? guid = null)
        {
            try
            {
                TafsilBusiness item = new TafsilBusiness(contextGuid)
                {
                    Name = name,
                    Status = true,
                    Description = "",
                    DateM = DateTime.Now,
                    TafsilGroupGuid = PacketParser.DefaultsCoding.ParentDefaults.TafsilLevelGuids.Hazineha,
                    System = true,
                    HType =PacketParser.Entities.HesabType.Hazine,
                    Modified = DateTime.Now,
                    ServerStatus = 0,
                    Code = 0

                };

                // A null Guid or Guid.Empty both mean "no Guid given". For example, passing
                // Guid.Empty gives the same result as passing null: a new random Guid.
                if (guid != null && guid != Guid.Empty)
                {
                    item.Guid = guid.Value;
                }
                else
                {
                    item.Guid = Guid.NewGuid();
                }

                return item;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }

        private static async Task<MoeinBusiness> CreateMoeinInstanceAsync(string contextGuid, Guid guid
            , string name, Guid kolGuid, long code,
            bool st,
            string description, ENMahiat mahiat,
            bool system = true,
            bool peygiri = false, bool tedadi = false)
        {
            try
            {
                // No null check is made on the result: an unknown kolGuid fails on kol.Guid below,
                // which the catch logs and rethrows.
                KolBusiness kol = await KolBusiness.GetAsync(contextGuid, kolGuid).ConfigureAwait(false);

                // KolGuid is taken from the fetched kol rather than from the kolGuid argument. The
                // defaults give system true and peygiri and tedadi false unless the caller
                // overrides them.
                MoeinBusiness item = new MoeinBusiness(contextGuid)
                {
                    Guid = guid,
                    Name = name,
                    KolGuid = kol.Guid,
                    Status = st,
                    Description = description,
                    Mahiat = mahiat,
                    System = system,
                    Peygiri = peygiri,
                    Tedadi = tedadi,
                    DateM = DateTime.Now,
                    Modified = DateTime.Now,
                    ServerStatus = 0,
                    Code = code
                };
                return item;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                // Rethrowing with a bare throw keeps the original stack trace, so the caller sees
                // the failure, unlike the null returned by the other factories.
                throw;
            }
        }
    }
}
