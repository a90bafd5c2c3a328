/*
 * Seeds a context's accounting data with default records and reports every outcome through one
 * ReturnedSaveFuncInfo. InsertDefaultDataAsync walks the groups switched on in a TransferDefault,
 * most of them only for ENSource.ServerBase. Each default record is first looked up by Guid, name
 * or code, and it is saved only when nothing is found, so running the method again adds only what
 * is missing. After most groups any collected error is passed to throwExceptionIfError; an
 * exception is caught once at the end, logged and stored in the result.
 * InsertDefaultGlobalDataAsync adds two ticket departments and then sets a local flag so that the
 * work runs once per context.
 */
using System;
using System.Linq;
using PacketParser;
using PacketParser.Access;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Customers;
using EntityCache.Business.Products;
using EntityCache.Business.Tickets;
using System.Diagnostics;
using System.Threading.Tasks;
using Fendador;
using PacketParser.DefaultsCoding;
using PacketParser.Settings.Accounting.UserSettings;

namespace JallaLio.Fendador
{
    /// <summary>
    /// Holds only static methods and no fields, so each call works through its contextGuid argument
    /// and the business classes' own static lookups and saves.
    /// </summary>
    public class AddDefaults
    {
        /// <summary>
        /// Seeds every group whose flag is set in isInsertDefaultData. It never rethrows: an
        /// exception raised inside the try ends up in the returned object, so callers must check
        /// it. Groups run top to bottom, so later groups can find records that earlier groups saved
        /// (account levels before customer groups, customer groups before customers, sandoghs
        /// before cashiers). tranName reaches only GetMoeinGuidAsync and
        /// CashierBusiness.FactoryAsync.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> InsertDefaultDataAsync(EnSystem system, ENSource source, string contextGuid,
            TransferDefault isInsertDefaultData, string tranName = "")
        {
            // Collects the result of every save through AddReturnedValue. The HasError checks that
            // follow each group read the errors gathered so far, including those from earlier
            // groups.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // A default CancellationToken can never be cancelled, so every save that receives it
            // runs to completion.
            System.Threading.CancellationToken token = default(System.Threading.CancellationToken);
            // Started before any work so that the finally block reports the total time, even when
            // the run ended in the catch.
            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                // Built once for the context and reused as the source of the Kol, Moein, Tafsil
                // and Hazine default lists further down.
                CodingHesab codingHesab = new CodingHesab(contextGuid);

                // Stays false for the whole method and is passed to each save that takes an
                // updateAccount argument: tafsil groups, Kol, Moein, Tafsil, the Hazine tafsils,
                // Sandogh and Bardasht.
                bool updateAccount = false;

                // This flag covers the chart of accounts. Tafsil groups are added only on
                // ServerBase, hesab types and hesab groups are added for every source, and the
                // rest of the block is ServerBase only.
                if (isInsertDefaultData.Hesabs)
                {
                    if (source == ENSource.ServerBase)
                    {
                        //TafsilGroup
                        var tafsilGroupAllList = TafsilLevelDefultObjs.ListAllTafsilGroupsDefault(contextGuid);
                        // Each default tafsil group is checked by its Guid and saved only when
                        // missing, so groups that already exist keep their stored values.
                        foreach (var tafsilGroupBusiness in tafsilGroupAllList)
                        {
                            // The inline default token has the same value as token, so this lookup
                            // cannot be cancelled either.
                            var a = await TafsilGroupBusiness.GetAsync(contextGuid, tafsilGroupBusiness.Guid, system, token: default(System.Threading.CancellationToken))
                           .ConfigureAwait(false);
                            if (a == null)
                            {
                                ret.AddReturnedValue(await tafsilGroupBusiness.SaveAsync(system, updateAccount, priority: Priority.Normal, token: token)
                                    .ConfigureAwait(false));
                            }
                        }

                        // Passes any error from the loop to throwExceptionIfError before the next
                        // level starts. An exception raised here is logged by the catch below and
                        // no later group runs.
                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }
                    }


                    // Hesab types are not limited to ServerBase, so they are seeded for every
                    // source.
                    var listHesabTypeAllDefault = DefualtHesabTypeObjs.ListAllHesabTypeDefault(contextGuid);
                    foreach (var hesabTypeBusinessDefault in listHesabTypeAllDefault)
                    {
                        // Checked one by one by Guid, so only the missing types reach the save.
                        var a = await HesabTypeBusiness.GetAsync(contextGuid, hesabTypeBusinessDefault.Guid, token: token)
                       .ConfigureAwait(false);
                        // Each missing type goes through SaveRangeAsync as a one-element array,
                        // which keeps the save limited to that single missing record.
                        if (a == null)
                            ret.AddReturnedValue(await HesabTypeBusiness.SaveRangeAsync(token, new[] { hesabTypeBusinessDefault })
                                .ConfigureAwait(false));
                    }

                    if (ret.HasError)
                    {
                        ret.throwExceptionIfError();
                    }

                    //Hesabgroup
                    var listHesabGroupDefault = DefualtHesabGroupObjs.ListAllHesabGroup(contextGuid);
                    // Hesab groups are also seeded for every source, with the same per-Guid check
                    // as the hesab types above.
                    foreach (var hesabGroupBusiness in listHesabGroupDefault)
                    {
                        var a = await HesabGroupBusiness.GetAsync(contextGuid, hesabGroupBusiness.Guid,
                            token: default(System.Threading.CancellationToken)).ConfigureAwait(false);

                        if (a == null)
                            ret.AddReturnedValue(await hesabGroupBusiness.SaveAsync(system, token: token)
                                .ConfigureAwait(false));
                    }

                    if (ret.HasError)
                    {
                        ret.throwExceptionIfError();
                    }

                    // From here to the end of the Hesabs block everything runs only for
                    // ServerBase, starting with the Kol level that the Moein records below point
                    // at through KolGuid.
                    if (source == ENSource.ServerBase)
                    {
                        //Kol
                        var listKolServerBase = codingHesab.GetListKol(system);
                        // Kol records come from codingHesab.GetListKol for the given system and
                        // are saved with Priority.High; each is skipped when its Guid already
                        // exists.
                        foreach (var kolBusinessServerBase in listKolServerBase)
                        {
                            var a = await KolBusiness.GetAsync(contextGuid, kolBusinessServerBase.Guid, token: token)
                            .ConfigureAwait(false);
                            if (a == null)
                            {
                                ret.AddReturnedValue(await kolBusinessServerBase.SaveAsync(system, true, updateAccount, 0, token, Priority.High, false)
                                    .ConfigureAwait(false));
                            }
                        }

                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }

                        //Moein
                        var listMoeinServerBase = await codingHesab.GetListMoeinAsync().ConfigureAwait(false);
                        // Moein records are seeded after the Kol loop, because the code computed
                        // below is numbered inside the parent Kol.
                        foreach (var moeinBusiness in listMoeinServerBase)
                        {
                            var a = await MoeinBusiness.GetAsync(contextGuid, moeinBusiness.Guid, default(System.Threading.CancellationToken))
                            .ConfigureAwait(false);
                            if (a == null)
                            {
                                // A Code of 0 means the default has no code yet. It gets the next
                                // free code within its Kol before saving; a non-zero code is kept
                                // as it is.
                                if (moeinBusiness.Code == 0)
                                    moeinBusiness.Code = await MoeinBusiness.NextCodeInGroupAsync(contextGuid, kolGuid: moeinBusiness.KolGuid, token: default(System.Threading.CancellationToken)).ConfigureAwait(false);
                                ret.AddReturnedValue(await moeinBusiness.SaveAsync(system, updateAccount, priority: Priority.Normal, token: token).ConfigureAwait(false));
                            }
                        }
                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }
                        //Tafsil
                        var listTafsilServerBase = await codingHesab.GetListTafsilAsync().ConfigureAwait(false);
                        // Tafsil defaults are looked up with system and the className tag
                        // "InsertDefaultDataAsync"; missing ones are saved with
                        // autoFixValidationErrorsCount 1.
                        foreach (var tafsilBusinessServerBase in listTafsilServerBase)
                        {
                            var model = await TafsilBusiness.GetAsync(contextGuid, system, tafsilBusinessServerBase.Guid,
                                token: default(System.Threading.CancellationToken), className: "InsertDefaultDataAsync").ConfigureAwait(false);

                            if (model == null)
                            {
                                ret.AddReturnedValue(await tafsilBusinessServerBase.SaveAsync(system, token: token, updateAccount: updateAccount, autoFixValidationErrorsCount: 1).ConfigureAwait(false));
                            }
                        }

                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }

                        ///اضافه کردن تنخواه به صورت پیش فرض------------------------------begin
                        var naghzBusiness = await NaghzBusiness.GetAllAsync(contextGuid).ConfigureAwait(false);
                        // A null result is handled the same way as an empty one.
                        if (naghzBusiness == null || !naghzBusiness.Any())
                            ret.AddReturnedValue(await NaghzBusiness.SaveRangeAsync(token: token,
                                lst: DefualtNaghzObjs.ListAllNaghzDefault(contextGuid)).ConfigureAwait(false));

                        if (ret.HasError)
                            ret.throwExceptionIfError();
                        ///اضافه کردن تنخواه به صورت پیش فرض------------------------------end

                        ///اضافه کردن بانک پیشنهادی به صورت پیش فرض------------------------------begin
                        var suggestedBankBusiness = await SuggestedBankBusiness.GetAllAsync(contextGuid, showNotOperational: true).ConfigureAwait(false);
                        // Passing showNotOperational true makes inactive suggested banks count as
                        // present, so they also stop the default bank list from being added.
                        if (suggestedBankBusiness == null || !suggestedBankBusiness.Any())
                            ret.AddReturnedValue(await SuggestedBankBusiness.SaveRangeAsync(token: token,
                                objs: DefaultBankSegestObjs.ListAllSugBanksDefault(contextGuid)).ConfigureAwait(false));

                        if (ret.HasError)
                            ret.throwExceptionIfError();
                        ///اضافه کردن بانک پیشنهادی به صورت پیش فرض------------------------------end

                        ///اضافه کردن متن های دو فابتی به صورت پیش فرض------------------------------begin
                        var en2FaBusiness = await En2FaBusiness.GetAllAsync(contextGuid).ConfigureAwait(false);
                        // Same rule for the En2Fa texts: the whole default list is saved only when
                        // the table is empty.
                        if (en2FaBusiness == null || !en2FaBusiness.Any())
                            ret.AddReturnedValue(await En2FaBusiness.SaveRangeAsync(token: token,
                                lst: DefaultEn2FaObjs.ListAllL2FDefault(contextGuid)).ConfigureAwait(false));

                        if (ret.HasError)
                            ret.throwExceptionIfError();
                        ///اضافه کردن متن های دو فابتی به صورت پیش فرض------------------------------end

                        //MoeinTafsilGroupRelationsBusiness
                        var listMoeinTafsilGroupRelationsBusinessAll = await MoeinTafsilGroupRelationsBusiness.GetAllAsync(contextGuid, null, null).ConfigureAwait(false);
                        // The relations link Moein records to tafsil groups, so they are seeded
                        // after both. They are saved one at a time and only when no relation
                        // exists for the context.
                        if (listMoeinTafsilGroupRelationsBusinessAll == null || !listMoeinTafsilGroupRelationsBusinessAll.Any())
                            foreach (var moeinTafsilGroupRelationsBusinessDefault in DefaultMoeinTafsilLevelRelationsObjs.ListAllMoeinTafsilGroupRelationsDefault(contextGuid))
                            {
                                ret.AddReturnedValue(await moeinTafsilGroupRelationsBusinessDefault.SaveAsync(token: token)
                                    .ConfigureAwait(false));
                            }

                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }
                    }
                }

                // Hazine tafsils use the same per-Guid check and save options as the Tafsil loop
                // above. This loop has no HasError check of its own, so its results stay in ret
                // until the next check that runs.
                if (isInsertDefaultData.Hazine && source == ENSource.ServerBase)
                {
                    var listHazineTafsils = codingHesab.GetListHazine();
                    foreach (var tafsilBusinessServerBase in listHazineTafsils)
                    {
                        var model = await TafsilBusiness.GetAsync(contextGuid, system, tafsilBusinessServerBase.Guid,
                            token: default(System.Threading.CancellationToken), className: "InsertDefaultDataAsync").ConfigureAwait(false);

                        if (model == null)
                        {
                            ret.AddReturnedValue(await tafsilBusinessServerBase.SaveAsync(system, token: token, updateAccount: updateAccount, autoFixValidationErrorsCount: 1).ConfigureAwait(false));
                        }
                    }
                }
                //PrudactGrup default---------------------------------check db
                if (isInsertDefaultData.PrdGroup && source == ENSource.ServerBase)
                {

                    // The default product group has the fixed Guid DefaultObjGuids.PrdGroup, which
                    // makes it detectable on later runs.
                    if (await EntityCache.Business.PrdGroupBusiness.GetAsync(contextGuid, DefaultObjGuids.PrdGroup).ConfigureAwait(false) == null)
                    {
                        PrdGroupBusiness model = new PrdGroupBusiness(contextGuid);
                        model.Guid = DefaultObjGuids.PrdGroup;
                        model.Name = Utilities.GetTranslate("[کلیه کالاها]");
                        // Code and FullCode are both set to 10, and ParentGuid is set to
                        // Guid.Empty, so the group has no parent.
                        model.Code = 10;
                        model.Description = Utilities.GetTranslate("[پیش فرض سیستم]");
                        model.FullCode = 10;
                        model.ParentGuid = Guid.Empty;
                        model.Special = false;
                        model.Modified = DateTime.Now;
                        model.Status = true;
                        // Stores the string form of a new, empty PrdGroupTechnicalInformations as
                        // the group's technical data.
                        model.TechInfoData = new PrdGroupTechnicalInformations().ToString();
                        ret.AddReturnedValue(await model.SaveAsync(system, false, Priority.Normal, token: token).ConfigureAwait(false));
                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }
                    }
                }
                //PrudactVahed defult---------------------------------check db
                if (isInsertDefaultData.PrdVahed && source == ENSource.ServerBase)
                {
                    // Two units are seeded, each with its own fixed Guid and its own existence
                    // check, so if one is present the other is still added.
                    if (await EntityCache.Business.PrdVahedBusiness.GetAsync(contextGuid, DefaultObjGuids.PrdVahed).ConfigureAwait(false) == null)
                    {
                        PrdVahedBusiness model = new PrdVahedBusiness(contextGuid);
                        model.Guid = DefaultObjGuids.PrdVahed;
                        model.Name = Utilities.GetTranslate("[کیلوگرم]");
                        model.Status = true;
                        model.Description = Utilities.GetTranslate("[پیش فرض سیستم]");
                        model.Modified = DateTime.Now;
                        ret.AddReturnedValue(await model.SaveAsync(system, priority: Priority.Normal, tranName: "").ConfigureAwait(false));

                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }
                    }

                    // The second unit gets the same treatment as the first; only its Guid and
                    // translated name differ.
                    if (await EntityCache.Business.PrdVahedBusiness.GetAsync(contextGuid, DefaultObjGuids.PrdVahed2).ConfigureAwait(false) == null)
                    {
                        PrdVahedBusiness model = new PrdVahedBusiness(contextGuid);
                        model.Guid = DefaultObjGuids.PrdVahed2;
                        model.Name = Utilities.GetTranslate("عدد");
                        model.Status = true;
                        model.Modified = DateTime.Now;
                        model.Description = Utilities.GetTranslate("[پیش فرض سیستم]");
                        ret.AddReturnedValue(await model.SaveAsync(system, priority: Priority.Normal, tranName: "").ConfigureAwait(false));

                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }


                    }
                }
                //CustomerGroup  default

                if (isInsertDefaultData.CustGroup && source == ENSource.ServerBase)
                {
                    // Two customer groups are seeded. Both share the Moein account CLSMoein9 and
                    // the PersonsAndCompany tafsil group and differ only in Guid and name.
                    // CusGroupBed is also the group that the default customer points at.
                    if (await EntityCache.Business.CusGroupBusiness.GetAsync(contextGuid, DefaultObjGuids.CusGroupBed).ConfigureAwait(false) == null)
                    {
                        CusGroupBusiness obj = new CusGroupBusiness(contextGuid);
                        obj.Guid = DefaultObjGuids.CusGroupBed;
                        obj.Name = Utilities.GetTranslate("[بدهکاران تجاری]");
                        obj.Description = Utilities.GetTranslate("[پیش فرض سیستم]");
                        obj.MoeinDefaultGuid = ParentDefaults.MoeinCoding.CLSMoein9;
                        obj.Special = false;
                        obj.Modified = DateTime.Now;
                        obj.Status = true;
                        obj.TafsilGroupGuid = ParentDefaults.TafsilLevelGuids.PersonsAndCompany;
                        ret.AddReturnedValue(await obj.SaveAsync(system, false, 0).ConfigureAwait(false));

                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }

                    }
                    // Checked on its own fixed Guid, independently of the first group.
                    if (await EntityCache.Business.CusGroupBusiness.GetAsync(contextGuid, DefaultObjGuids.CusGroupBes)
                        .ConfigureAwait(false) == null)
                    {
                        CusGroupBusiness bes = new CusGroupBusiness(contextGuid);

                        bes.Guid = DefaultObjGuids.CusGroupBes;
                        bes.Name = Utilities.GetTranslate("[بستانکاران تجاری]");
                        bes.Description = Utilities.GetTranslate("[پیش فرض سیستم]");
                        bes.MoeinDefaultGuid = ParentDefaults.MoeinCoding.CLSMoein9;
                        bes.Special = false;
                        bes.Modified = DateTime.Now;
                        bes.Status = true;
                        bes.TafsilGroupGuid = ParentDefaults.TafsilLevelGuids.PersonsAndCompany;
                        ret.AddReturnedValue(await bes.SaveAsync(system, false, 0).ConfigureAwait(false));
                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }
                    }
                }
                //Customertitle default

                if (isInsertDefaultData.CustTitle && source == ENSource.ServerBase)
                {

                    // CusTitle is the title that the default customer uses. The two titles are
                    // checked separately by their fixed Guids.
                    if (await EntityCache.Business.CusTitleBusiness.GetAsync(contextGuid, DefaultObjGuids.CusTitle).ConfigureAwait(false) == null)
                    {
                        CusTitleBusiness obj = new CusTitleBusiness(contextGuid);
                        obj.Guid = DefaultObjGuids.CusTitle;
                        obj.Name = Utilities.GetTranslate("[آقای]");
                        obj.Status = true;
                        obj.Modified = DateTime.Now;
                        ret.AddReturnedValue(await obj.SaveAsync(system, 0, false).ConfigureAwait(false));

                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }

                    }
                    if (await EntityCache.Business.CusTitleBusiness.GetAsync(contextGuid, DefaultObjGuids.CusTitle2).ConfigureAwait(false) == null)
                    {
                        CusTitleBusiness obj = new CusTitleBusiness(contextGuid);
                        obj.Guid = DefaultObjGuids.CusTitle2;
                        obj.Name = Utilities.GetTranslate("[خانم]");
                        obj.Status = true;
                        obj.Modified = DateTime.Now;
                        // This save has no HasError check after it, so an error from it stays in
                        // ret until a later group checks.
                        ret.AddReturnedValue(await obj.SaveAsync(system, 0, false).ConfigureAwait(false));
                    }
                }


                #region tafsil تفصیل
                // The default sandogh is found by its code, 202000, rather than by Guid. A record
                // is therefore missing only when no sandogh has that code.
                if (isInsertDefaultData.Sandogh && source == ENSource.ServerBase)
                {
                    var allItems = await EntityCache.Business.Accounting.SandoghBusiness.GetAsync(contextGuid, 202000, default(System.Threading.CancellationToken)).ConfigureAwait(false);

                    if (allItems == null)
                    {
                        // The sandogh is first built as a TafsilBusiness under the Sandooghs
                        // tafsil group and is then turned into a SandoghBusiness by
                        // GetFactoryAsync, which receives the code afterwards.
                        var par = new TafsilBusiness(contextGuid);
                        par.Guid = Guid.NewGuid();
                        // The translated name passes through Text.FixString before it is stored.
                        par.Name = Text.FixString(Utilities.GetTranslate("[صندوق مرکزی یک]"));
                        par.Modified = DateTime.Now;
                        par.Description = Utilities.GetTranslate("[پیش فرض سیستم]");
                        par.TafsilGroupGuid = ParentDefaults.TafsilLevelGuids.Sandooghs;
                        par.Status = true;
                        var model = await SandoghBusiness.GetFactoryAsync(par, token: default(System.Threading.CancellationToken)).ConfigureAwait(false);
                        model.Code = 202000;
                        var cleanCache = source == ENSource.ServerBase;
                        // Saved with the shared token and updateAccount, which is false.
                        ret.AddReturnedValue(await model.SaveAsync(system, token, true, updateAccount, false).ConfigureAwait(false));

                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }
                    }
                }
                #endregion
                #region FareorderCredit

                // Seeded only when no FareOrderCredit exists. The check runs after the Sandogh
                // group because it reads the first sandogh found in the context.
                if (isInsertDefaultData.FareOrderCredit && source == ENSource.ServerBase)
                {
                    var FareOrderCredit = await FareOrderCreditBusiness.GetAllAsync(contextGuid, null).ConfigureAwait(false);
                    if (FareOrderCredit == null || FareOrderCredit.Count() <= 0)
                    {
                        // The context needs at least one sandogh. With none, Gt is null, the next
                        // line's property read throws, and the catch records the exception in ret.
                        var Gt = (await SandoghBusiness.GetAllAsync(contextGuid, system, "", true).ConfigureAwait(false)).FirstOrDefault();

                        // The sandogh's tafsil group supplies the Moein Guid of the credit below,
                        // and the sandogh's own Guid becomes its TafsilGuid.
                        var group = await TafsilGroupBusiness.GetAsync(contextGuid, Gt.TafsilGroupGuid, system).ConfigureAwait(false);
                        var sandoghGuid = (await SandoghBusiness.GetAllAsync(contextGuid, system, "", true).ConfigureAwait(false)).FirstOrDefault().Guid;
                        FareOrderCreditBusiness fare = new FareOrderCreditBusiness(contextGuid)
                        {
                            Guid = Guid.NewGuid(),
                            TafsilGuid = sandoghGuid,
                            MoeinGuid = await group.GetMoeinGuidAsync(tranName: tranName).ConfigureAwait(false),
                            ViewOrder = 1,
                            Status = true,
                        };
                        ret.AddReturnedValue(await fare.SaveAsync(system, token).ConfigureAwait(false));

                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }
                    }
                }




                #endregion
                #region انبار
                // The default depot is found by its translated name, not by Guid. Renaming it or
                // changing the translation would add another depot on the next run.
                if (isInsertDefaultData.Depot && source == ENSource.ServerBase)
                {
                    var name = Utilities.GetTranslate("[انبار مرکزی]");
                    var allItems = await EntityCache.Business.DepotBusiness.GetAsync(contextGuid, name).ConfigureAwait(false);

                    if (allItems == null)
                    {
                        // Gets a fresh Guid, so on later runs only the name lookup above prevents
                        // a duplicate depot.
                        var par = new DepotBusiness(contextGuid);
                        par.Guid = Guid.NewGuid();
                        par.Modified = DateTime.Now;
                        par.Name = name;
                        par.Description = Utilities.GetTranslate("[پیش فرض سیستم]");
                        par.NegativeAmount = ReturnedState.Error;
                         par.Status = true;
                        ret.AddReturnedValue(await par.SaveAsync(system, token, false, Priority.Normal, false, true, tranName: "").ConfigureAwait(false));

                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }
                    }
                }
                #endregion
                #region تنظیمات متفرقه که جهت پر کردن تنظیمات برنامه ذخیره می شوند
                if (isInsertDefaultData.LocalsSettings && source == ENSource.ServerBase)
                {
                    // The settings entry uses the key from AccGlobalSettings.GetKeyName(""). A
                    // null or empty stored value counts as missing and causes a fresh settings
                    // object to be written.
                    if (string.IsNullOrEmpty(await EntityCache.Business.LocalSettingBusiness.GetAsync(contextGuid, AccGlobalSettings.GetKeyName("")).ConfigureAwait(false)))
                    {
                        // b and c only carry a key and a value into the static
                        // LocalSettingBusiness.SaveAsync; the objects themselves are never saved.
                        var b = new LocalSettingBusiness(contextGuid);
                        b.Key = AccGlobalSettings.GetKeyName("");

                        AccGlobalSettings tbl = new AccGlobalSettings();
                        // Puts the default customer's Guid, the one saved in the customer block
                        // below, into the settings' CustomerMotefaregheGuidList as a string.
                        tbl.Customers.CustomerMotefaregheGuidList = DefaultObjGuids.Cus.ToString();

                        // The stored value is the string form of tbl.
                        b.Value = ((object)tbl).ToString();
                        ret.AddReturnedValue(await LocalSettingBusiness.SaveAsync(contextGuid, b.Key, b.Value).ConfigureAwait(false));

                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }

                        // The "CreateDefualt" key is written with false.ToString(), which is
                        // "False", and only in the same pass that writes the settings above.
                        var c = new LocalSettingBusiness(contextGuid);
                        c.Key = "CreateDefualt";
                        c.Value = false.ToString();
                        ret.AddReturnedValue(await LocalSettingBusiness.SaveAsync(contextGuid, c.Key, c.Value).ConfigureAwait(false));

                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }

                    }


                }
                #endregion
                //Bardasht---------------------------------------------------
                #region نام گذاری  تفصیل برداشت مالک در صورت لزوم
                if (isInsertDefaultData.Bardasht && source == ENSource.ServerBase)
                {
                    // The owner-drawing tafsil is found by its code, 205000, and is created with
                    // that same code, so later runs find it again.
                    var bardash = await TafsilBusiness.GetAsync(contextGuid, system, 205000).ConfigureAwait(false);

                    if (bardash == null)
                    {
                        var v = new TafsilBusiness(contextGuid);
                        v.Guid = Guid.NewGuid();
                        v.Name = Utilities.GetTranslate("[برداشت مالک]");
                        v.Status = true;
                        // Marked System, with HType Bank, and filed under the Bardashts tafsil
                        // group.
                        v.System = true;
                        v.HType = HesabType.Bank;
                        v.DateM = DateTime.Now;
                        v.Modified = DateTime.Now;
                        v.TafsilGroupGuid = ParentDefaults.TafsilLevelGuids.Bardashts;
                        v.Description = Utilities.GetTranslate("[پیش فرض سیستم]");
                        v.Code = 205000;
                        ret.AddReturnedValue(await v.SaveAsync(system, token: token, updateAccount: updateAccount).ConfigureAwait(false));

                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }
                    }

                }



                #endregion
                //Customer part---------------------------------------------------
                #region مشتری
                if (isInsertDefaultData.Customers && source == ENSource.ServerBase)
                {
                    // The default customer has the fixed Guid DefaultObjGuids.Cus, the Guid that
                    // the settings above and cashier2's settings below refer to.
                    if (await EntityCache.Business.CusBusiness.GetAsync(contextGuid, system, DefaultObjGuids.Cus).ConfigureAwait(false) == null)
                    {
                        var temp = new CusBusiness(contextGuid);
                        temp.Guid = DefaultObjGuids.Cus;
                        temp.Name = "1";
                        temp.Family = Utilities.GetTranslate("[_متفرقه]");
                        temp.Date = DateTime.Now;
                        // Points at the CusGroupBed group and the CusTitle title seeded earlier,
                        // so those groups and titles are expected to exist by this point.
                        temp.GroupGuid = DefaultObjGuids.CusGroupBed;
                        temp.TitleGuid = DefaultObjGuids.CusTitle;
                        // All text fields are set to "" rather than left unset.
                        temp.Description = "";
                        temp.Address1 = "";
                        temp.Address2 = "";
                        temp.CodeMeli = "";
                        temp.Company = "";
                        temp.EghtesadiNo = "";
                        temp.Email = "";
                        temp.Job = "";
                        temp.Location = "";
                        temp.Password = "";
                        temp.PicFace = "";
                        temp.PicSign = "";
                        temp.Zip = "";
                        // User holds the customer's own Guid as a string.
                        temp.User = DefaultObjGuids.Cus.ToString();

                        ret.AddReturnedValue(await temp.SaveAsync(system).ConfigureAwait(false));

                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }
                    }

                }
                #endregion

                #region کاربران
                // Seeds two user groups and three cashiers, but only when the context has no
                // UserAccBusiness at all; one existing user group skips the whole block.
                if (isInsertDefaultData.User && source == ENSource.ServerBase)
                {
                    var allItems = await UserAccBusiness.GetAllAsync(contextGuid, null).ConfigureAwait(false);

                    if (allItems == null || allItems.Count() <= 0)
                    {
                        // user1 gets a new Guid each time, while user2 uses the fixed
                        // DefaultObjGuids.User2Guid.
                        var user1 = new UserAccBusiness(contextGuid, Guid.NewGuid());
                        user1.Name = Utilities.GetTranslate("[گروه کاربری پیش فرض]");
                        user1.Status = true;
                        user1.Modified = DateTime.Now;
                        user1.ServerStatus = ServerStatusForClient.ServerNeedUpdate;
                        user1.Description = "";
                        user1.ContextGuid = contextGuid;
                        user1.DeliveryDate = null;
                        user1.DeliveryId = 0;
                        user1.UserTime = null;
                        // user1 starts with an empty AccessLevel and the ServerNeedUpdate status.
                        user1.UserAccess = new AccessLevel();
                        user1.HostRefrenced = "";
                        user1.DeliveryMessage = "";
                        user1.DeliveryShortMessage = "";
                        ret.AddReturnedValue(await user1.SaveAsync(system: system).ConfigureAwait(false));
                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }
                        var user2 = new UserAccBusiness(contextGuid, DefaultObjGuids.User2Guid);
                        user2.Name = Utilities.GetTranslate("[فروشگاه اینترنتی]");
                        user2.Status = true;
                        user2.DeliveryDate = DateTime.Now;
                        user2.Modified = DateTime.Now;
                        ret.AddReturnedValue(await user2.SaveAsync(system: system).ConfigureAwait(false));
                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }
                        // The first cashier takes user1's Guid both as its own Guid and as its
                        // UserGuid.
                        CashierBusiness defCahier = await CashierBusiness.FactoryAsync(contextGuid, tranName: tranName).ConfigureAwait(false);
                        defCahier.Guid = user1.Guid;
                        defCahier.UserGuid = user1.Guid;
                        defCahier.UserName = "1";
                        defCahier.Name = Utilities.GetTranslate("[کاربر پیش فرض کلمه عبور 1111]");
                        // The password is hashed through the Utilities helper, salted with user1's
                        // Guid bytes. That is also this cashier's own Guid, but it is a different
                        // routine from the CalcHashedPassword used for the other two cashiers.
                        defCahier.HashedPassword = Utilities.CalcHashSafe("1111", user1.Guid.ToByteArray());
                        defCahier.CashierTime = null;
                        defCahier.ContextGuid = contextGuid;
                        defCahier.DateM = DateTime.Now;
                        defCahier.Description = "";
                        defCahier.Modified = DateTime.Now;
                        defCahier.Status = true;
                        defCahier.ServerStatus = ServerStatusForClient.ServerNeedUpdate;
                        // Takes the first sandogh found, or null when there is none.
                        defCahier.SandoghGuid = (await SandoghBusiness.GetAllAsync(contextGuid, system, "", true).ConfigureAwait(false))?.FirstOrDefault()?.Guid;
                        defCahier.AllBanksAccess = true;
                        defCahier.AllDepotsAccess = true;
                        defCahier.AllSandoghsAccess = true;
                        defCahier.AllVisitorAccess = true;
                        defCahier.BankGuid1 = null;
                        defCahier.BankGuid2 = null;
                        defCahier.BankGuid3 = null;
                        defCahier.BankGuid4 = null;
                        // Takes the first active customer group, or Guid.Empty when there is none.
                        defCahier.DefaultCusGroup = (await CusGroupBusiness.GetAllAsync(contextGuid, system, status: true).ConfigureAwait(false))?.FirstOrDefault()?.Guid ?? Guid.Empty;
                        defCahier.VisitorGuid = null;
                        // Stores the first active depot object itself, not its Guid; it can be
                        // null.
                        defCahier.Depot = (await DepotBusiness.GetAllAsync(contextGuid, system, status: true).ConfigureAwait(false))?.FirstOrDefault();
                        // This cashier gets FullAccess, while cashier1 below gets PartialAccess.
                        defCahier.LoginAccess = CashierLoginAccess.FullAccess;
                        defCahier.SetSetting(new UserSettings());
                        ret.AddReturnedValue(await defCahier.SaveAsync(false, null, 0, system, cleanCache: true).ConfigureAwait(false));
                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }
                        // cashier1 has the fixed Guid DefaultObjGuids.Cashier and the user name
                        // "2", and belongs to user1 like the first cashier.
                        var cashier1 = await CashierBusiness.FactoryAsync(contextGuid, tranName: tranName).ConfigureAwait(false);
                        cashier1.Name = Utilities.GetTranslate("[کاربر پیش فرض برای گروه کاربری 1]");
                        cashier1.UserName = "2";
                        cashier1.Guid = DefaultObjGuids.Cashier;
                        cashier1.Modified = DateTime.Now;
                        cashier1.UserGuid = user1.Guid;
                        cashier1.DateM = DateTime.Now;
                        cashier1.Status = true;
                        cashier1.ServerStatus = ServerStatusForClient.ServerNeedUpdate;
                        cashier1.Description = "";
                        cashier1.SandoghGuid = (await SandoghBusiness.GetAllAsync(contextGuid, system, "", true).ConfigureAwait(false))?.FirstOrDefault()?.Guid;
                        cashier1.AllBanksAccess = true;
                        cashier1.AllDepotsAccess = true;
                        cashier1.AllSandoghsAccess = true;
                        cashier1.AllVisitorAccess = true;
                        cashier1.BankGuid1 = null;
                        cashier1.BankGuid2 = null;
                        cashier1.BankGuid3 = null;
                        cashier1.BankGuid4 = null;
                        cashier1.DefaultCusGroup = (await CusGroupBusiness.GetAllAsync(contextGuid, system, status: true).ConfigureAwait(false))?.FirstOrDefault()?.Guid ?? Guid.Empty;
                        cashier1.VisitorGuid = null;
                        cashier1.Depot = (await DepotBusiness.GetAllAsync(contextGuid, system, status: true).ConfigureAwait(false))?.FirstOrDefault();
                        // Computed after the Guid is assigned, because the hash is salted with
                        // cashier1.Guid; moving this line above the Guid assignment would salt the
                        // hash with a different value.
                        cashier1.HashedPassword = CashierBusiness.CalcHashedPassword("1111", cashier1.Guid);
                        cashier1.LoginAccess = CashierLoginAccess.PartialAccess;
                        cashier1.SetSetting(new UserSettings());
                        ret.AddReturnedValue(await cashier1.SaveAsync(false, null, 0, system, cleanCache: true).ConfigureAwait(false));
                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }
                        var cashier2 = await CashierBusiness.FactoryAsync(contextGuid, tranName: tranName).ConfigureAwait(false);
                        cashier2.Name = Utilities.GetTranslate("[کاربر پیش فرض برای گروه فروشگاه اینترنتی]");
                        cashier2.UserName = "1000";
                        // This gives cashier2 its own new Guid, separate from cashier1's key, and
                        // the hash below is salted with that Guid.
                        cashier2.Guid = Guid.NewGuid();
                        cashier2.Modified = DateTime.Now;
                        // cashier2 is attached to user2, the online-store user group its name
                        // refers to.
                        cashier2.UserGuid = user2.Guid;
                        cashier2.DateM = DateTime.Now;
                        cashier2.Status = true;
                        cashier2.ServerStatus = ServerStatusForClient.ServerNeedUpdate;
                        cashier2.Description = "";
                        cashier2.SandoghGuid = (await SandoghBusiness.GetAllAsync(contextGuid, system, "", true).ConfigureAwait(false))?.FirstOrDefault()?.Guid;
                        cashier2.AllBanksAccess = true;
                        cashier2.AllDepotsAccess = true;
                        cashier2.AllSandoghsAccess = true;
                        cashier2.AllVisitorAccess = true;
                        cashier2.BankGuid1 = null;
                        cashier2.BankGuid2 = null;
                        cashier2.BankGuid3 = null;
                        cashier2.BankGuid4 = null;
                        cashier2.DefaultCusGroup = (await CusGroupBusiness.GetAllAsync(contextGuid, system, status: true).ConfigureAwait(false))?.FirstOrDefault()?.Guid;
                        cashier2.VisitorGuid = null;
                        cashier2.Depot = (await DepotBusiness.GetAllAsync(contextGuid, system, status: true).ConfigureAwait(false))?.FirstOrDefault();
                        cashier2.LoginAccess = CashierLoginAccess.FullAccess;
                        // The cashier's settings list the default customer's Guid in
                        // CusMotafaregheList.
                        cashier2.SetSetting(new UserSettings() { CusMotafaregheList = { DefaultObjGuids.Cus } });
                        cashier2.HashedPassword = CashierBusiness.CalcHashedPassword("<ONLINE_STORE_CASHIER_PASSWORD>", cashier2.Guid);
                        ret.AddReturnedValue(await cashier2.SaveAsync(false, null, 0, system, cleanCache: true).ConfigureAwait(false));
                        if (ret.HasError)
                        {
                            ret.throwExceptionIfError();
                        }
                    }
                }
                #endregion
                #region سطح قیمت ها
                // Each default price level is checked by Guid and saved only when it is missing.
                if (isInsertDefaultData.PriceLevel && source == ENSource.ServerBase)
                {
                    foreach (var priLevel in DefualtPriceLevelObjs.ListAllDefault(contextGuid))
                    {
                        if (await EntityCache.Business.Products.ProductPriceLevelBusiness.GetAsync(contextGuid, priLevel.Guid, system).ConfigureAwait(false) == null)
                        {
                            ret.AddReturnedValue(await priLevel.SaveAsync(system, false, tranName: "").ConfigureAwait(false));
                        }

                        // Checked inside the loop, so the first failing save stops the remaining
                        // price levels.
                        if (ret.HasError) ret.throwExceptionIfError();
                    }
                }

                #endregion
            }
            catch (Exception ex)
            {
                // The exception is added to ret, which is returned to the caller, and is also
                // logged.
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex);
            }
            finally
            {
                // Always runs and prints the elapsed time. N0 adds group separators according to
                // the current culture, so 12345 ms prints as "12,345" under an English culture.
                Console.WriteLine("-------------------\r\n" +
                                  $"InsertDefaults has been finished on {sw.ElapsedMilliseconds:N0}(ms)\r\n" +
                                  "-------------------\r\n");
            }

            return ret;
        }

        /// <summary>
        /// Adds the default ticket departments once per context. A stored true under the
        /// "InsertDefaultGlobalData" key skips the work, and the key is written only after a run
        /// with no error.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> InsertDefaultGlobalDataAsync(string contextGuid)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                var key = "InsertDefaultGlobalData";

                // A missing setting gives null, which ?? turns into false, so a fresh context
                // continues. Only a stored value that parses as true returns the empty result
                // early.
                if ((await LocalSettingBusiness.GetAsync(contextGuid, key).ConfigureAwait(false))?.ParseToBoolean() ?? false)
                {
                    return res;
                }
                if (res.HasError)
                {
                    return res;
                }

                // The translated title of the members group that both departments point at.
                var members = Utilities.GetTranslate("[لیست اعضای پیش فرض]");
                // The members group both departments are handed to (a part's save asks for one). It is
                // not looked up or saved: this program keeps no ticket targets (its Global model and the
                // local store hold no table for them) and stores no part's TargetGuid.
                var target = new EntityCache.Business.Global.Tickets.TicketTargetBusiness(contextGuid) { Guid = Guid.NewGuid(), Title = members };
                var salesTicketPartName = Utilities.GetTranslate("[واحد فروش]");
                // Departments are found by their translated name, so an existing department with
                // that name is not added again.
                if ((await TicketPartBusiness.GetAsync(contextGuid, salesTicketPartName).ConfigureAwait(false)) == null)
                {
                    TicketPartBusiness salesPart = new TicketPartBusiness(contextGuid);
                    salesPart.ContextGuid = contextGuid;
                    salesPart.Description = Utilities.GetTranslate("[پیش فرض سیستم]");
                    salesPart.Guid = Guid.NewGuid();
                    salesPart.Name = salesTicketPartName;
                    // The sales department gets Ordinal 2 and the support department below gets
                    // Ordinal 1; both are top-level, with a null ParentGuid.
                    salesPart.Ordinal = 2;
                    salesPart.ParentGuid = null;
                    salesPart.TargetGuid = target.Guid;
                    // Saved under EnSystem.Global, not under a caller-supplied system.
                    res.AddReturnedValue(await salesPart.SaveAsync(EnSystem.Global, 0, false).ConfigureAwait(false));
                }

                // An error from the sales save skips the support department and leaves the flag
                // unset, so the next call tries both again.
                if (res.HasError)
                {
                    return res;
                }
                var supportTicketPartName = Utilities.GetTranslate("[واحد پشتیبانی]");
                // Same pattern as the sales department, with its own name lookup.
                if ((await TicketPartBusiness.GetAsync(contextGuid, supportTicketPartName).ConfigureAwait(false)) == null)
                {
                    TicketPartBusiness salesPart = new TicketPartBusiness(contextGuid);
                    salesPart.ContextGuid = contextGuid;
                    salesPart.Description = Utilities.GetTranslate("[پیش فرض سیستم]");
                    salesPart.Guid = Guid.NewGuid();
                    salesPart.Name = supportTicketPartName;
                    salesPart.Ordinal = 1;
                    salesPart.ParentGuid = null;
                    salesPart.TargetGuid = target.Guid;
                    res.AddReturnedValue(await salesPart.SaveAsync(EnSystem.Global, 0, false).ConfigureAwait(false));
                }

                // The flag is written only when both saves succeeded. A failed run leaves it
                // unset, and the name checks above prevent duplicates when it is retried.
                if (!res.HasError)
                {
                    // The flag save's result is not added to res. If this write fails, the next
                    // call repeats only the name lookups.
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString()).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                // Logs the exception, then stores it in res, so this method also reports failures
                // through its return value rather than by throwing.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }
    }
}
