/*
 * Seeds an accounting context, identified by contextGuid, with default records: account types and
 * groups, chart-of-accounts levels, reference lists, product groups and units, customer groups and
 * titles, a cash box, a depot, settings, a default customer, and user groups with their cashiers.
 * Each section is switched on by a flag of the TransferDefault argument. Account types and account
 * groups are seeded for every source; every other section also requires ENSource.LocalApplication.
 * Each record or list is first looked up by Guid, code, name or as a whole table, and saved only
 * when absent, so a rerun adds only what is missing. Save results gather in one
 * ReturnedSaveFuncInfo that is returned, and sections run in a fixed order because later ones read
 * records that earlier ones create.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Business.Customers;
using Fendador;
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Access;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;
using HesabGroupBusiness = EntityCache.Business.Accounting.HesabGroupBusiness;

namespace JallaLio.Fendador;

/// <summary>
/// Holds only the static seeding routine and keeps no instance state, so each call works purely
/// from its arguments and the stores it reads and writes.
/// </summary>
public class AddDefaults
{
    /// <summary>
    /// رکوردها و سطوح پیش فرض تفصیل و کل و ... را ایجاد می کند
    /// از آپدیت اکانت صرفنظر می شود
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> InsertDefaultDataAsync(EnSystem system, ENSource source,
        string contextGuid, TransferDefault isInsertDefaultData)
    {
        // A default token can never be cancelled, so every lookup and save below runs to
        // completion unless it fails on its own.
        CancellationToken token = new();
        // Collects the outcome of every save through AddReturnedValue; this same object is what
        // the caller receives, even after an exception.
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        // Started before any work so the finally block can report the total duration, whether the
        // run succeeded or failed.
        System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
        try
        {
            // Supplies the default Kol, Moein, Tafsil and cost-center lists for this context; it
            // is used only in the LocalApplication branches.
            CodingHesab codingHesab = new CodingHesab(contextGuid);
            // Stays false for the whole run and is passed to the Moein, Tafsil, cost-center, cash
            // box, owner-draw and customer saves.
            bool updateAccount = false;
            // Passed to most saves and to the SaveRangeAsync calls that take a tryCount argument.
            short tryCount = 10;
            // Tafsil groups and every chart level below depend on this flag; inside it, account
            // types and account groups are the only part seeded for every source.
            if (isInsertDefaultData.Hesabs)
            {
                if (source == ENSource.LocalApplication)
                {
                    // Each default tafsil group is saved only when its Guid is not found, so
                    // existing groups keep their stored values.
                    foreach (TafsilGroupBusiness item in TafsilLevelDefultObjs.ListAllTafsilGroupsDefault(contextGuid))
                    {
                        if (await TafsilGroupBusiness.GetAsync(contextGuid, item.Guid, token) ==
                            null)
                            ret.AddReturnedValue(await item.SaveAsync(system, false, null, Priority.Normal, true));
                    }

                    // در سمت سرور مدار تفصیل و کل و معین و هزینه و مشتریان و کاربران ایجاد نشوند
                    ret.throwExceptionIfError();
                }


                // Account types are seeded regardless of source; a type whose Guid already exists
                // is left untouched.
                foreach (HesabTypeBusiness item in DefualtHesabTypeObjs.ListAllHesabTypeDefault(contextGuid))
                {
                    if (await HesabTypeBusiness.GetAsync(contextGuid, item.Guid, token) == null)
                        ret.AddReturnedValue(await item.SaveAsync(token));
                }

                // throwExceptionIfError sits between batches; anything it or a save throws jumps
                // to the catch below, which skips every later section.
                ret.throwExceptionIfError();

                // Account groups follow the account types, again only for Guids not yet stored.
                foreach (HesabGroupBusiness item in DefualtHesabGroupObjs.ListAllHesabGroup(contextGuid))
                {
                    if (await HesabGroupBusiness.GetAsync(contextGuid, item.Guid, token) == null)
                        ret.AddReturnedValue(await item.SaveAsync(system, token));
                }
                ret.throwExceptionIfError();

                // From here on, only the local application seeds the Kol, Moein and Tafsil levels
                // and the reference lists.
                if (source == ENSource.LocalApplication)
                {
                    // Kol records are saved before Moein records because the Moein loop may ask
                    // for the next code inside a Kol group through item.KolGuid.
                    foreach (KolBusiness item in await codingHesab.GetListKolAsync(system))
                    {
                        if (await KolBusiness.GetAsync(contextGuid, item.Guid, token) ==
                            null)
                            ret.AddReturnedValue(await item.SaveAsync(system, true, false, 0, token));
                    }

                    ret.throwExceptionIfError();

                    foreach (MoeinBusiness item in await codingHesab.GetListMoeinAsync())
                    {
                        if (await MoeinBusiness.GetAsync(contextGuid, item.Guid, "", token) == null)
                        {
                            // A default Moein with Code 0 gets the next code in its Kol group
                            // before saving; a non-zero code is kept as given.
                            if (item.Code == 0)
                                item.Code = await MoeinBusiness.NextCodeInGroupAsync(contextGuid, system, item.KolGuid,
                                    token);
                            // This save takes a long positional argument list, with updateAccount
                            // (false), tryCount (10) and the shared token passed by position, so
                            // any change to that signature needs care here.
                            ret.AddReturnedValue(await item.SaveAsync(system, updateAccount, false, Priority.Normal, null, 0, true, false, tryCount, "", token));
                        }
                    }

                    ret.throwExceptionIfError();

                    // Default detail accounts; unlike the Moein lookup, this one passes the system
                    // as well as the Guid.
                    foreach (TafsilBusiness item in await codingHesab.GetListTafsilAsync())
                    {
                        if (await TafsilBusiness.GetAsync(contextGuid, system, item.Guid, token: token) ==
                            null)
                            ret.AddReturnedValue(await item.SaveAsync(system, false, token, updateAccount, detailLimited: true));
                    }

                    ret.throwExceptionIfError();

                    // ?.Any() != true is true both for a null list and an empty one: null?.Any()
                    // gives null, and null != true holds. So the whole Naghz set is inserted in
                    // one range only when none exist; a partly filled table is left as it is.
                    if ((await NaghzBusiness.GetAllAsync(contextGuid, true, token))?.Any() != true)
                        ret.AddReturnedValue(
                            await NaghzBusiness.SaveRangeAsync(token, DefualtNaghzObjs.ListAllNaghzDefault(contextGuid),
                                tryCount));
                    ret.throwExceptionIfError();

                    // Same all-or-nothing rule for suggested banks: one range insert only when the
                    // stored list is null or empty.
                    if ((await SuggestedBankBusiness.GetAllAsync(contextGuid, true, token))?.Any() != true)
                        ret.AddReturnedValue(
                            await SuggestedBankBusiness.SaveRangeAsync(token,
                                DefaultBankSegestObjs.ListAllSugBanksDefault(contextGuid), tryCount));
                    ret.throwExceptionIfError();

                    // Same rule for the En2Fa entries, whose GetAllAsync takes no status flag.
                    if ((await En2FaBusiness.GetAllAsync(contextGuid, token))?.Any() != true)
                        ret.AddReturnedValue(
                            await En2FaBusiness.SaveRangeAsync(token,
                                DefaultEn2FaObjs.ListAllL2FDefault(contextGuid), tryCount));
                    ret.throwExceptionIfError();

                    // Moein–tafsil group relations are saved one by one, but only when the list
                    // read with both filters null is null or empty.
                    if ((await MoeinTafsilGroupRelationsBusiness.GetAllAsync(contextGuid, null, null, token))
                        ?.Any() != true)
                        foreach (MoeinTafsilGroupRelationsBusiness item in DefaultMoeinTafsilLevelRelationsObjs
                                     .ListAllMoeinTafsilGroupRelationsDefault(contextGuid))
                            ret.AddReturnedValue(await item.SaveAsync(token, false));

                    ret.throwExceptionIfError();
                }
            }


            // Cost centers are stored as Tafsil records, checked by Guid and saved exactly like
            // the default Tafsil list above.
            if (isInsertDefaultData.Hazine && source == ENSource.LocalApplication)
            {
                foreach (TafsilBusiness item in await codingHesab.GetListHazineAsync())
                {
                    if (await TafsilBusiness.GetAsync(contextGuid, system, item.Guid, token: token) ==
                        null)
                        ret.AddReturnedValue(await item.SaveAsync(system, false, token, updateAccount, detailLimited: true));
                }
            }

            // One default product group with a fixed Guid, Code 10 and FullCode 10; its technical
            // information is a freshly constructed PrdGroupTechnicalInformations serialized with
            // ToString(false).
            if (isInsertDefaultData.PrdGroup && source == ENSource.LocalApplication)
            {
                if (await PrdGroupBusiness.GetAsync(contextGuid, DefaultObjGuids.PrdGroup, token) == null)
                {
                    PrdGroupBusiness item = new PrdGroupBusiness(contextGuid)
                    {
                        Guid = DefaultObjGuids.PrdGroup,
                        Name = "کلیه کالاها",
                        Code = 10,
                        Description = "پیش فرض سیستم",
                        FullCode = 10,
                        ParentGuid = Guid.Empty,
                        Special = false,
                        Modified = DateTime.Now,
                        Status = true,
                        TechInfoData = new PrdGroupTechnicalInformations().ToString(false)
                    };
                    ret.AddReturnedValue(await item.SaveAsync(system, token, tryCount: tryCount));
                    ret.throwExceptionIfError();
                }
            }

            // Two default units, each checked by its own fixed Guid, so one can be recreated when
            // missing while the other is kept.
            if (isInsertDefaultData.PrdVahed && source == ENSource.LocalApplication)
            {
                if (await PrdVahedBusiness.GetAsync(contextGuid, DefaultObjGuids.PrdVahed, token) == null)
                {
                    PrdVahedBusiness item = new PrdVahedBusiness(contextGuid)
                    {
                        Guid = DefaultObjGuids.PrdVahed,
                        Name = "کیلوگرم"
                        , Status = true
                        , Description = "پیش فرض سیستم"
                        , Modified = DateTime.Now
                    };
                    ret.AddReturnedValue(await item.SaveAsync(system, tryCount: tryCount, token: token));
                    ret.throwExceptionIfError();
                }

                if (await PrdVahedBusiness.GetAsync(contextGuid, DefaultObjGuids.PrdVahed2, token) == null)
                {
                    PrdVahedBusiness item = new PrdVahedBusiness(contextGuid)
                    {
                        Guid = DefaultObjGuids.PrdVahed2,
                        Name = "عدد"
                        , Status = true
                        , Modified = DateTime.Now
                        , Description = "پیش فرض سیستم"
                    };
                    ret.AddReturnedValue(await item.SaveAsync(system, tryCount: tryCount, token: token));
                    ret.throwExceptionIfError();
                }
            }

            // Two customer groups sharing the same default Moein and tafsil group; the first,
            // CusGroupBed, is later the default customer's group, so this section has to run
            // before the customer section.
            if (isInsertDefaultData.CustGroup && source == ENSource.LocalApplication)
            {
                if (await CusGroupBusiness.GetAsync(contextGuid, DefaultObjGuids.CusGroupBed, token) == null)
                {
                    CusGroupBusiness item = new CusGroupBusiness(contextGuid)
                    {
                        Guid = DefaultObjGuids.CusGroupBed,
                        Name = "بدهکاران تجاری",
                        Description = "پیش فرض سیستم",
                        MoeinDefaultGuid = ParentDefaults.MoeinCoding.CLSMoein9,
                        Special = false,
                        Modified = DateTime.Now,
                        Status = true,
                        TafsilGroupGuid = ParentDefaults.TafsilLevelGuids.PersonsAndCompany
                    };
                    ret.AddReturnedValue(await item.SaveAsync(system, tryCount: tryCount, token: token));
                    ret.throwExceptionIfError();
                }

                if (await CusGroupBusiness.GetAsync(contextGuid, DefaultObjGuids.CusGroupBes, token) == null)
                {
                    CusGroupBusiness item = new CusGroupBusiness(contextGuid)
                    {
                        Guid = DefaultObjGuids.CusGroupBes,
                        Name = "بستانکاران تجاری",
                        Description = "پیش فرض سیستم",
                        MoeinDefaultGuid = ParentDefaults.MoeinCoding.CLSMoein9,
                        Special = false,
                        Modified = DateTime.Now,
                        Status = true,
                        TafsilGroupGuid = ParentDefaults.TafsilLevelGuids.PersonsAndCompany
                    };
                    ret.AddReturnedValue(await item.SaveAsync(system, tryCount: tryCount, token: token));
                    ret.throwExceptionIfError();
                }
            }

            // Two customer titles with fixed Guids; CusTitle becomes the default customer's
            // TitleGuid further down.
            if (isInsertDefaultData.CustTitle && source == ENSource.LocalApplication)
            {
                if (await CusTitleBusiness.GetAsync(contextGuid, DefaultObjGuids.CusTitle, token) == null)
                {
                    CusTitleBusiness item = new CusTitleBusiness(contextGuid)
                    {
                        Guid = DefaultObjGuids.CusTitle,
                        Name = "آقای"
                        , Status = true
                        , Modified = DateTime.Now
                    };
                    ret.AddReturnedValue(await item.SaveAsync(system, tryCount: tryCount, token: token));
                    ret.throwExceptionIfError();
                }

                if (await CusTitleBusiness.GetAsync(contextGuid, DefaultObjGuids.CusTitle2, token) == null)
                {
                    CusTitleBusiness item = new CusTitleBusiness(contextGuid)
                    {
                        Guid = DefaultObjGuids.CusTitle2,
                        Name = "خانم"
                        , Status = true
                        , Modified = DateTime.Now
                    };
                    ret.AddReturnedValue(await item.SaveAsync(system, tryCount: tryCount, token: token));
                }
            }

            // The cash box is looked up by code 202000; its Tafsil record is built with
            // Guid.NewGuid(), so only the code identifies it across runs.
            if (isInsertDefaultData.Sandogh && source == ENSource.LocalApplication)
            {
                if (await SandoghBusiness.GetAsync(contextGuid, 202000, token) == null)
                {
                    TafsilBusiness tafsilBusiness = new TafsilBusiness(contextGuid)
                    {
                        Guid = Guid.NewGuid(),
                        Name = PacketParser.Text.FixString("صندوق مرکزی یک"),
                        Modified = DateTime.Now,
                        Description = "پیش فرض سیستم",
                        TafsilGroupGuid = ParentDefaults.TafsilLevelGuids.Sandooghs,
                        Status = true
                    };

                    // The cash box wraps the Tafsil record built above and carries the same code
                    // 202000 used in the lookup.
                    SandoghBusiness item = new SandoghBusiness(tafsilBusiness)
                    {
                        Code = 202000
                    };

                    // Always true at this point, since the enclosing condition already requires
                    // ENSource.LocalApplication.
                    bool detailLimitedForMoeinUpdate = source == ENSource.LocalApplication;
                    ret.AddReturnedValue(await item.SaveAsync(system, token, true, updateAccount,
                        detailLimitedForMoeinUpdate, tryCount));
                    ret.throwExceptionIfError();
                }
            }

            // Inserted only when no fare order credit exists (null or zero entries); it is tied to
            // the first active cash box, so it relies on one being present, as the Sandogh section
            // above can create.
            if (isInsertDefaultData.FareOrderCredit && source == ENSource.LocalApplication)
            {
                IEnumerable<FareOrderCreditBusiness> fareOrderCredits =
                    await FareOrderCreditBusiness.GetAllAsync(contextGuid, true, token);
                if (fareOrderCredits == null || fareOrderCredits.Count() <= 0)
                {
                    // The first active cash box supplies a tafsil group; that group's Moein Guid
                    // and the cash box's own Guid become the credit's accounts.
                    Guid sandoghTafsilGroup = (await SandoghBusiness.GetAllAsync(contextGuid, system, status: true))
                        .FirstOrDefault().TafsilGroupGuid;
                    TafsilGroupBusiness tafsilGroup =
                        await TafsilGroupBusiness.GetAsync(contextGuid, sandoghTafsilGroup, token);
                    FareOrderCreditBusiness item = new FareOrderCreditBusiness(contextGuid)
                    {
                        Guid = Guid.NewGuid(),
                        TafsilGuid =
                            ((IEnumerable<SandoghBusiness>)await SandoghBusiness.GetAllAsync(contextGuid, system,
                                status: true)).FirstOrDefault().Guid,
                        MoeinGuid = await tafsilGroup.GetMoeinGuidAsync(token: token),
                        Status = true,
                        ViewOrder = 1
                    };
                    ret.AddReturnedValue(await item.SaveAsync(system, token, tryCount: tryCount));
                    ret.throwExceptionIfError();
                }
            }

            // The central depot is identified by its name, so if no depot with that exact name
            // exists, a new one is created with a fresh Guid.
            if (isInsertDefaultData.Depot && source == ENSource.LocalApplication)
            {
                string depotName = "انبار مرکزی";
                if (await DepotBusiness.GetAsync(contextGuid, depotName, token) == null)
                {
                    DepotBusiness item = new DepotBusiness(contextGuid)
                    {
                        Guid = Guid.NewGuid()
                        , Modified = DateTime.Now
                        , Name = depotName
                        , Description = "پیش فرض سیستم"
                        , Manfi = false
                        , Status = true
                    };
                    ret.AddReturnedValue(await item.SaveAsync(system, token, false, Priority.Normal, false, true, tryCount));
                    ret.throwExceptionIfError();
                }
            }

            // Global accounting settings are written only when the value stored under
            // AccGlobalSettings' key is null or empty; they list the default customer's Guid in
            // CustomerMotefaregheGuidList.
            if (isInsertDefaultData.LocalsSettings && source == ENSource.LocalApplication)
            {
                if (string.IsNullOrEmpty(
                        await LocalSettingBusiness.GetAsync(contextGuid, AccGlobalSettings.GetKeyName(), true, token)))
                {
                    LocalSettingBusiness item = new LocalSettingBusiness(contextGuid)
                    {
                        Key = AccGlobalSettings.GetKeyName(),
                        Value = new AccGlobalSettings
                            { Customers = { CustomerMotefaregheGuidList = DefaultObjGuids.Cus.ToString() } }.ToString()
                    };

                    ret.AddReturnedValue(await item.SaveAsync(token, tryCount: tryCount));
                    ret.throwExceptionIfError();


                    // Written only together with the global settings above; false.ToString()
                    // stores the text "False".
                    LocalSettingBusiness createdefault = new LocalSettingBusiness(contextGuid)
                    {
                        Key = "CreateDefualt",
                        Value = false.ToString()
                    };

                    ret.AddReturnedValue(await createdefault.SaveAsync(token, tryCount: tryCount));
                    ret.throwExceptionIfError();
                }
            }

            // The owner-draw account follows the cash box pattern: looked up and saved by code
            // 205000, with a new Guid on each creation.
            if (isInsertDefaultData.Bardasht && source == ENSource.LocalApplication)
            {
                if (await TafsilBusiness.GetAsync(contextGuid, system, 205000) == null)
                {
                    TafsilBusiness item = new TafsilBusiness(contextGuid)
                    {
                        Guid = Guid.NewGuid(),
                        Name = "برداشت مالک",
                        Status = true,
                        System = true,
                        HType = HesabType.Bardasht,
                        DateM = DateTime.Now,
                        Modified = DateTime.Now,
                        TafsilGroupGuid = ParentDefaults.TafsilLevelGuids.Bardashts,
                        Description = "پیش فرض سیستم",
                        Code = 205000
                    };

                    ret.AddReturnedValue(await item.SaveAsync(system, false, token, updateAccount, true, tryCount: tryCount));
                    ret.throwExceptionIfError();
                }
            }

            #region Customer / User / Cashier

            // The default customer points at CusGroupBed and CusTitle by Guid, which the customer
            // group and title sections above create, and uses its own Guid as the User value.
            if (isInsertDefaultData.Customers && source == ENSource.LocalApplication)
            {
                if (await CusBusiness.GetAsync(contextGuid, system, DefaultObjGuids.Cus, token) == null)
                {
                    CusBusiness item = new CusBusiness(contextGuid)
                    {
                        Guid = DefaultObjGuids.Cus,
                        Name = "1",
                        Family = "_متفرقه",
                        Date = DateTime.Now,
                        GroupGuid = DefaultObjGuids.CusGroupBed,
                        TitleGuid = DefaultObjGuids.CusTitle,
                        Description = ""
                        , Address1 = ""
                        , Address2 = ""
                        , CodeMeli = ""
                        , Company = ""
                        , EghtesadiNo = ""
                        , Email = ""
                        , Job = ""
                        , Location = ""
                        , Password = ""
                        , PicFace = ""
                        , PicSign = ""
                        , Zip = ""
                        , User = DefaultObjGuids.Cus.ToString()
                    };

                    // Named arguments pick the parameters here; updateAccount stays false.
                    ret.AddReturnedValue(
                        await item.SaveAsync(system, false, updateAccount, token: token, tryCount: tryCount));
                    ret.throwExceptionIfError();
                }
            }

            // User groups and cashiers are created only when no user account exists at all; if any
            // exists, this whole block, every cashier included, is skipped.
            if (isInsertDefaultData.User && source == ENSource.LocalApplication)
            {
                if ((await UserAccBusiness.GetAllAsync(contextGuid, true, token))?.Any() != true)
                {
                    // user1 gets a fresh Guid, so each run that finds no users creates a group
                    // with a different Guid; the cashiers read it back with GetGuid().
                    UserAccBusiness user1 = new UserAccBusiness(contextGuid, Guid.NewGuid())
                    {
                        Name = "گروه کاربری پیش فرض"
                        , ServerStatus = ServerStatusForClient.Coordinator
                        , Status = true
                        , Modified = DateTime.Now
                        , Description = "",

                        ContextGuid = contextGuid,
                        DeliveryDate = null,
                        DeliveryId = 0,
                        UserTime = null,
                        UserAccess = new AccessLevel(),
                        HostRefrenced = "",
                        DeliveryMessage = "",
                        DeliveryShortMessage = ""
                    };

                    // user1 must be saved before the cashiers, because the first two cashiers'
                    // UserGuid is user1's Guid.
                    ret.AddReturnedValue(await user1.SaveAsync(false, system, tryCount: tryCount));
                    ret.throwExceptionIfError();

                    // The second user group has a fixed Guid, DefaultObjGuids.User2Guid, unlike
                    // user1.
                    UserAccBusiness user2 = new UserAccBusiness(contextGuid, DefaultObjGuids.User2Guid)
                    {
                        Name = "فروشگاه اینترنتی"
                        , Status = true
                        , DeliveryDate = DateTime.Now
                        , Modified = DateTime.Now
                    };

                    ret.AddReturnedValue(await user2.SaveAsync(false, system, tryCount: tryCount, token: token));
                    ret.throwExceptionIfError();

                    #region Create a Cashier For Default User

                    // The first cashier uses user1's Guid as both its own Guid and UserGuid, so
                    // its hash, salted with user1's Guid bytes, is salted with its own Guid as
                    // well. Cash box and depot come from the first matching record or stay null,
                    // and the customer group falls back to Guid.Empty when none is found.
                    CashierBusiness cashier1 =
                        new CashierBusiness(contextGuid)
                        {
                            Guid = user1.GetGuid(),
                            UserGuid = user1.GetGuid(),
                            UserName = "1",
                            Name = "کاربر پیش فرض کلمه عبور 1111",
                            HashedPassword = PacketParser.Utilities.CalcHashSafe("1111", user1.GetGuid().ToByteArray()),
                            CashierTime = null,
                            ContextGuid = contextGuid,
                            DateM = DateTime.Now,
                            Description = "",
                            Modified = DateTime.Now,
                            Status = true,
                            ServerStatus = ServerStatusForClient.Coordinator,

                            SandoghGuid = (await SandoghBusiness.GetAllAsync(contextGuid, system, status: true))
                                ?.FirstOrDefault()?.Guid,
                            AllBanksAccess = true,
                            AllDepotsAccess = true,
                            AllSandoghsAccess = true,
                            AllVisitorAccess = true,
                            BankGuid1 = null,
                            BankGuid2 = null,
                            BankGuid3 = null,
                            BankGuid4 = null,

                            DefaultCusGroup =
                                (await CusGroupBusiness.GetAllAsync(contextGuid, system, enable: true, special: true,
                                    token: token))
                                ?.FirstOrDefault()?.Guid ?? Guid.Empty,

                            VisitorGuid = null,
                            LoginAccess = 7,

                            DepotGuid = (await DepotBusiness.GetAllAsync(contextGuid, system, enable: true,
                                token: token))?.FirstOrDefault()?.Guid,
                        };
                    // Settings and the customer are set before SaveAsync is called.
                    cashier1.SetSetting("InsertDefault=>1111", new UserSettings());
                    cashier1.SetCusGuid(CusBusiness.Get(contextGuid, Guid.Empty, token)?.Guid); // Get a Customer
                    ret.AddReturnedValue(await cashier1.SaveAsync(false, null, 0, system, token: token));
                    ret.throwExceptionIfError();

                    #endregion

                    #region Create a Cashier With New User Account

                    // The second cashier also belongs to user1 but has its own fixed Guid and
                    // LoginAccess 1, where cashier1 has 7.
                    CashierBusiness cashier2 = new CashierBusiness(contextGuid)
                    {
                        Name = "کاربر پیش فرض برای گروه کاربری 1",
                        UserName = "2",
                        Guid = DefaultObjGuids.Cashier,
                        Modified = DateTime.Now,
                        UserGuid = user1.GetGuid(),
                        DateM = DateTime.Now,
                        Status = true,
                        ServerStatus = ServerStatusForClient.Coordinator,
                        Description = "",
                        LoginAccess = 1,

                        SandoghGuid = (await SandoghBusiness.GetAllAsync(contextGuid, system, status: true))
                            ?.FirstOrDefault()?.Guid,
                        AllBanksAccess = true,
                        AllDepotsAccess = true,
                        AllSandoghsAccess = true,
                        AllVisitorAccess = true,
                        BankGuid1 = null,
                        BankGuid2 = null,
                        BankGuid3 = null,
                        BankGuid4 = null,

                        DefaultCusGroup =
                            (await CusGroupBusiness.GetAllAsync(contextGuid, system, enable: true, special: true,
                                token: token))
                            ?.FirstOrDefault()?.Guid ?? Guid.Empty,

                        VisitorGuid = null,

                        DepotGuid = (await DepotBusiness.GetAllAsync(contextGuid, system, enable: true,
                            token: token))?.FirstOrDefault()?.Guid,
                    };
                    // Computed after the initializer because it reads cashier2.Guid from the built
                    // object; it uses CashierBusiness.CalcHashedPassword rather than the Utilities
                    // call used for cashier1.
                    cashier2.HashedPassword =
                        CashierBusiness.CalcHashedPassword("1111", cashier2.Guid);
                    cashier2.SetCusGuid(CusBusiness.Get(contextGuid, Guid.Empty, token)?.Guid);
                    cashier2.SetSetting("", new UserSettings());
                    ret.AddReturnedValue(await cashier2.SaveAsync(false, null, 0, system, tryCount: tryCount, token: token));
                    ret.throwExceptionIfError();

                    #endregion

                    #region Create a Cashier For Online Store Group

                    // The online store cashier follows cashier1's pattern with user2: its Guid
                    // equals user2's Guid, and it also gets LoginAccess 7.
                    CashierBusiness cashier3 = new CashierBusiness(contextGuid)
                    {
                        Name = "کاربر پیش فرض برای گروه فروشگاه اینترنتی",
                        UserName = "1000",
                        Guid = user2.GetGuid(),
                        Modified = DateTime.Now,
                        UserGuid = user2.GetGuid(),
                        DateM = DateTime.Now,
                        Status = true,
                        ServerStatus = ServerStatusForClient.Coordinator,
                        Description = "",
                        LoginAccess = 7,

                        SandoghGuid = (await SandoghBusiness.GetAllAsync(contextGuid, system, status: true))
                            ?.FirstOrDefault()?.Guid,
                        AllBanksAccess = true,
                        AllDepotsAccess = true,
                        AllSandoghsAccess = true,
                        AllVisitorAccess = true,
                        BankGuid1 = null,
                        BankGuid2 = null,
                        BankGuid3 = null,
                        BankGuid4 = null,

                        DefaultCusGroup =
                            (await CusGroupBusiness.GetAllAsync(contextGuid, system, enable: true, special: true,
                                token: token))?.FirstOrDefault()
                            ?.Guid ?? Guid.Empty,

                        VisitorGuid = null,

                        DepotGuid = (await DepotBusiness.GetAllAsync(contextGuid, system, enable: true,
                            token: token))?.FirstOrDefault()?.Guid,
                    };
                    // Its settings list the default customer in CusMotafaregheList, the same Guid
                    // put into the global settings above.
                    cashier3.SetSetting("InsertDefault=>cashier2", new UserSettings()
                    {
                        CusMotafaregheList =
                        {
                            DefaultObjGuids.Cus
                        }
                    });
                    // Hashed with cashier3's own Guid, the same way as cashier2.
                    cashier3.HashedPassword =
                        CashierBusiness.CalcHashedPassword("<OWNER_DEFAULT_PASSWORD>",
                            cashier3.Guid);
                    cashier3.SetCusGuid(CusBusiness.Get(contextGuid, Guid.Empty, token)?.Guid);
                    ret.AddReturnedValue(await cashier3.SaveAsync(false, null, 0, system, tryCount: tryCount, token: token));
                    ret.throwExceptionIfError();

                    #endregion
                }
            }

            #endregion
        }
        catch (Exception ex)
        {
            // Any exception from a lookup, a save or throwExceptionIfError ends up here; it is
            // added to ret and logged, not rethrown, so the caller has to inspect the returned
            // object.
            ret.AddReturnedValue(ex, "");
            Serilog.Log.Error(ex, "");
        }
        finally
        {
            // Runs on success and on failure; N0 prints the elapsed milliseconds with group
            // separators and no decimals, so 12345 ms shows as 12,345 in an English culture.
            Console.WriteLine("-------------------\r\n" +
                              $"InsertDefaults has been finished on {sw.ElapsedMilliseconds:N0}(ms)\r\n" +
                              "-------------------\r\n");
        }

        // Returns the gathered results; no rollback is done here, so records saved before a
        // failure remain stored.
        return ret;
    }
}
