/*
 * Models a received cheque in a cache-backed business layer. It holds the cheque data, lazily
 * loads the related account (tafsil) and reception master, and saves itself through the context's
 * reception-check repository. SaveAsync and ChangeStatusAsync open their own transaction when no
 * transaction name is given, then pass the error flag to ClsCache.TransactionDestiny. For
 * opening-balance cheques (Aval2re and not IsEnteghali) saved under Management, SaveAsync fills
 * defaults, builds a two-row sanad and a matching cover list, and saves the sanad before the
 * cheque. Two static FixDataAsync overloads walk all cheques to repair sanads and tafsil links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting.Khazane;
using EntityCache.Business.Accounting.Khazane.Reception;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core;
using EntityCache.Core.Collection;
using EntityCache.Core.Extensions;
using EntityCache.Core.Repository.Accounting.Details;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Constants;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using PacketParser.Filters;
using PacketParser.Filters.Accounting;
using Serilog;
using SystemCore;

// ReSharper disable once CheckNamespace
namespace EntityCache.Business
{
    public class ReceptionCheckBusiness : BaseKhazaneDetail, IReceptionCheck, IHasStatus
    {
        /// <summary>
        /// Cached reception master, filled lazily by GetReceptionMasterAsync or injected by
        /// SetReceptionMaster.
        /// </summary>
        private ReceptionBusiness _reception;
        /// <summary>
        /// Static with a count of 1 and shared by every instance, so only one
        /// GetReceptionMasterAsync check-and-load runs at a time across all cheques.
        /// </summary>
        private static readonly SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Starts at 1. Each Release in GetAllAsync(masterGuid) follows a completed WaitAsync, so
        /// the count never rises above 1 and those listing calls run one at a time.
        /// </summary>
        private static readonly SemaphoreSlim _connectionPoolSemaphore = new SemaphoreSlim(1, 10);

        public override KhazaneType Type => KhazaneType.ReceptionCheque;

        public string BankName { get; set; }
        public DateTime Date { get; set; }
        public override DateTime DateM
        {
            get => Date;
            set => Date = value;
        }
        /// <summary>
        /// Converts the due Date, not Modified, to shamsi text. GenerateSanadA2reAsync uses it in
        /// the sanad description.
        /// </summary>
        [JsonIgnore] public string DateSh => Date.MiladiToShamsi();
        public Guid? VisitorGuid { get; set; }
        public ENUMCheck Status { get; set; }
        public ServerStatusForClient ServerStatus { get; set; }
        /// <summary>
        /// The explicit IHasStatus view is true only for Cleared. Every other ENUMCheck value
        /// reports false.
        /// </summary>
        bool IHasStatus.Status => Status == ENUMCheck.Cleared;
        public bool IsEnteghali { get; set; }
        public Guid? UserGuid { get; set; }
        /// <summary>
        /// Backing field whose setter stores Guid.Empty as null, so readers only need a null check.
        /// </summary>
        private Guid? a2re_PardazandeTafsilGuid;

        public Guid? A2re_PardazandeTafsilGuid
        {
            get => a2re_PardazandeTafsilGuid;
            // Assigning Guid.Empty and reading back gives null. GetTafsilAsync and
            // GenerateSanadA2reAsync call .Value on this property, so they need a real guid to
            // have been set.
            set => a2re_PardazandeTafsilGuid = (value == Guid.Empty ? null : value);
        }

        private Guid? a2re_PardazandeMoeinGuid;

        public Guid? A2re_PardazandeMoeinGuid
        {
            get => a2re_PardazandeMoeinGuid;
            // Same normalisation as the payer tafsil: Guid.Empty becomes null.
            set => a2re_PardazandeMoeinGuid = (value == Guid.Empty ? null : value);
        }
        public DateTime? A2re_ReceptionDate { get; set; }
        public bool Aval2re { get; set; }
        public string Description { get; set; }
        public string HesabNum { get; set; }
        /// <summary>
        /// Explicit implementation with its own storage. The code in this class reads the nullable
        /// MasterGuid instead, not this property.
        /// </summary>
        Guid IHasMasterGuid.MasterGuid { get; set; }
        public string Number { get; set; }
        public bool Personal { get; set; }
        public long PoshtNomreh { get; set; }
        public Guid DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        public Guid? CreditA2reMoeinGuid { get; set; }
        public Guid? CreditA2reTafsilGuid { get; set; }
        public bool SayadiRegistered { get; set; }
        [JsonIgnore]
        public string AndroidPrintText => "چک ش" + Number + " " + BankName;
        [JsonIgnore]
        public string PriceString => Price.ToString("N0");
        [JsonIgnore]
        public string ReceptionDateSh => Modified.MiladiToShamsi();
        [JsonIgnore]
        public bool IsChecked { get; set; }
        /// <summary>
        /// When null or not positive, SaveAsync fills it from SanadBusiness.NextIdAsync before
        /// building the opening-balance sanad.
        /// </summary>
        public int? SanadNo { get; set; }

        /// <summary>
        /// Per-instance cache. Once set, GetTafsilAsync returns it even if Status or the guids
        /// change later.
        /// </summary>
        private TafsilBusiness _tafsil;
        /// <summary>
        /// Picks the counterparty tafsil by the cheque's state: the entezami record for Confiscated
        /// or bargashti, the payer tafsil for opening-balance cheques, or else the reception report
        /// of MasterGuid.
        /// </summary>
        public async Task<TafsilBusiness> GetTafsilAsync(EnSystem system, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            try
            {
                // If a lookup leaves _tafsil null, every later call repeats the lookups.
                if (_tafsil == null)

                {
                    // For these two states the tafsil comes from the
                    // ReceptionChequeEntezamiBusiness record with the same Guid. When that record
                    // is missing or its DebitTafsilGuid is empty, null is returned.
                    if (Status == ENUMCheck.Confiscated || Status == ENUMCheck.bargashti)
                    {
                        var receptionCheque = await ReceptionChequeEntezamiBusiness.GetAsync(ContextGuid, Guid, token, tranName);
                        if (receptionCheque?.DebitTafsilGuid != null && receptionCheque.DebitTafsilGuid != Guid.Empty)
                        {
                            _tafsil =
                                await TafsilBusiness.GetAsync(ContextGuid, system, receptionCheque.DebitTafsilGuid.Value, "", token);
                        }
                    }
                    else if (Aval2re)
                    {
                        // A2re_PardazandeTafsilGuid.Value throws when the payer tafsil is null,
                        // including after Guid.Empty was assigned; the catch below logs and
                        // rethrows it.
                        _tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, A2re_PardazandeTafsilGuid.Value, "", token);
                    }
                    else
                    {
                        // The fallback path needs MasterGuid to have a value, because .Value is
                        // read on it.
                        var tafsilGuid =
                            (await ReceptionReportBusiness.GetAsync(ContextGuid, MasterGuid.Value, token, tranName))
                            .TafsilGuid;
                        _tafsil =
                            await TafsilBusiness.GetAsync(ContextGuid, system, tafsilGuid, "", token);
                    }
                }

                return _tafsil;
            }
            catch (Exception e)
            {
                // Logs and rethrows, so callers still see the failure. GetReceptionMasterAsync
                // handles errors differently.
                Log.Error(e, "");
                throw;
            }
        }

        public string SayadiNationalCode { get; set; }
        public string SayadiIdentity { get; set; }
        public string SayadiName { get; set; }
        public ReceptionChequeMetaData MetaData { get; set; }
      
        /// <summary>
        /// The context string selects ClsCache.GetCache for every repository and transaction call
        /// the instance makes.
        /// </summary>
        public ReceptionCheckBusiness(string contextGuid) => ContextGuid = contextGuid;

        [JsonIgnore]
        public override string DescriptionForUi
        {
            get
            {
                // Builds the UI text from due date, number, bank, account number and description,
                // separated by " * ".
                string desc = "تاریخ سررسید : " + Date.MiladiToShamsi() + " * شماره : " + Number +
                              " * بانک : " + BankName +
                              " *  شماره حساب : " + HesabNum + " * شرح: " + Description + " * ";
                // Personal false and true each append a different type label.
                if (!Personal)
                {
                    desc += "نوع : چک اشخاص ";
                }
                else
                {
                    desc += "نوع : چک شخصی ";
                }

                // Appends the display text of the current Status, so the text changes whenever
                // Status changes.
                desc += " وضعیت در سیستم : " + PacketParser.Utilities.GetDisplay(Status);

                return desc;
            }
        }
        public override FileManagement_Parts Part => FileManagement_Parts.ReceptionCheque;

        /// <summary>
        /// Defaults to the creation time of the object; ReceptionDateSh is derived from it.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        /// <summary>
        /// Returns the cached reception master, loading it once under the shared semaphore. Errors
        /// are swallowed, so a null result can mean no master or a failed load.
        /// </summary>
        public async Task<ReceptionBusiness> GetReceptionMasterAsync(EnSystem system, CancellationToken token = new CancellationToken(),
            string tranName = "")
        {
            try
            {
                // The token is not passed to WaitAsync, so cancellation does not stop waiting for
                // the semaphore; it only reaches the load call.
                await _databaseSemaphore.WaitAsync();
                try
                {
                    // A null MasterGuid skips the load and returns null. A load that returns null
                    // is retried on the next call.
                    if (_reception == null)
                    {
                        if (MasterGuid != null)
                        {
                            // This branch only runs when MasterGuid has a value, so the Guid.Empty
                            // fallback is not used here.
                            _reception = await ReceptionBusiness.GetAsync(ContextGuid, MasterGuid ?? Guid.Empty,
                                system, null, true, token, tranName);
                        }
                    }

                    return _reception;
                }
                finally
                {
                    // Releasing in finally keeps a throwing load from holding the static semaphore
                    // and blocking every other cheque.
                    _databaseSemaphore.Release();
                }
            }
            catch (Exception e)
            {
                // Unlike GetTafsilAsync, the exception is logged and null is returned instead of
                // rethrown.
                Log.Error(e, "");
                return null;
            }
        }

        /// <summary>
        /// Lets a caller supply an already-loaded master so GetReceptionMasterAsync skips the
        /// database. No semaphore is taken here.
        /// </summary>
        public void SetReceptionMaster(ReceptionBusiness value)
        {
            _reception = value;
        }

        /// <summary>
        /// Loads the cheque by guid, overwrites its Status, and saves it through the repository.
        /// Unlike SaveAsync, it builds no sanad and raises no event.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ChangeStatusAsync(string contextGuid, EnSystem system,
            Guid guidCheck,
            ENUMCheck Status, short tryCount = 10,
            CancellationToken token = new CancellationToken(), string tranName = "")
        {
            // An empty tranName means this call owns the transaction: it creates a fresh Guid
            // name, begins the transaction, and closes it in finally. With a given name, the
            // caller owns both ends.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }

                var listCheque = new List<ReceptionCheckBusiness>();
                var cheque = await GetAsync(contextGuid, guidCheck, token);
                if (cheque == null)
                {
                    // An unknown guid records an error and returns early. The finally still runs,
                    // so an owned transaction is closed with HasError true.
                    ret.AddError(system, "Object is Null", "obj");
                    return ret;
                }

                cheque.Status = Status;

                listCheque.Add(cheque);

                // Saved as a one-element list under the cheque's MasterGuid, or Guid.Empty when it
                // has none.
                ret.AddReturnedValue(
                    await ClsCache.GetCache(contextGuid).CacheRepository.IReceptionCheckRepository.SaveAsync(
                        listCheque, cheque.MasterGuid ?? Guid.Empty, tryCount, token, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // Exceptions are folded into ret instead of thrown; callers must inspect HasError.
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                {
                    // HasError is passed in, so the way an owned transaction ends depends on
                    // whether any earlier step recorded an error.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName,
                        ret.HasError));
                }
            }


            return ret;
        }

        



        /// <summary>
        /// Forwards checkCount to the repository's NextPoshtNomreAsync in the given transaction.
        /// </summary>
        public static Task<string> NextPoshtNomreAsync(string contextGuid, int checkCount,
            CancellationToken token = new CancellationToken(), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid)
                .CacheRepository.IReceptionCheckRepository.NextPoshtNomreAsync(checkCount, token, tranName);
        }


        /// <summary>
        /// Single cheque by guid from the context's repository. FixDataAsync uses it to reload full
        /// objects from report rows.
        /// </summary>
        public static Task<ReceptionCheckBusiness> GetAsync(string contextGuid, Guid guid,
            CancellationToken token = new CancellationToken(), string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.IReceptionCheckRepository.GetAsync(guid, token, tranName);

        /// <summary>
        /// Lookup by cheque number, optionally restricted to one status.
        /// </summary>
        public static Task<ReceptionCheckBusiness> GetAsync(string contextGuid, string number,
            CancellationToken token, ENUMCheck? status = null, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.IReceptionCheckRepository.GetAsync(number, token, status, tranName);



        /// <summary>
        /// Saves this cheque. For Management opening-balance cheques it first fills defaults and
        /// saves their sanad in the same transaction. On success under Management it raises
        /// ChequM's saved event.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system,
            short tryCount = 10, CancellationToken token = new CancellationToken(),
            string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            var ret = new ReturnedSaveFuncInfo();
            // Stays false only if BeginTransactionAsync throws. Then finally skips
            // TransactionDestiny, because no transaction was opened.
            var transactionHasBeenCreated = false;
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                }

                transactionHasBeenCreated = true;

                // Skipped when beginning the transaction already recorded an error. Only
                // opening-balance, non-IsEnteghali cheques under Management get a sanad.
                if (!ret.HasError && Aval2re && !IsEnteghali && system == EnSystem.Management)
                {
                    if (UserGuid == Guid.Empty || UserGuid == null)
                    {
                        // GetSanadCoverListAsync later reads UserGuid.Value, so an empty or null
                        // user is replaced by the current cashier first.
                        UserGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                    }

                    if (SanadNo == null || SanadNo <= 0)
                    {
                        // The sanad number is allocated inside the same transaction, before
                        // GenerateSanadA2reAsync reads SanadNo.Value.
                        SanadNo = await SanadBusiness.NextIdAsync(ContextGuid, token, tranName);
                    }

                    if (DebitMoeinGuid == Guid.Empty)
                    {
                        // An empty debit moein falls back to the reception debit moein from the
                        // local cheque coding settings.
                        DebitMoeinGuid = (await LocalSettingBusiness.GetSettingAsync(ContextGuid, token, tranName))
                            .CodeSetting
                            .CheckMCoding.Debit_MoeinGuid_Reception;
                    }

                    // Order matters: the sanad needs SanadNo and the payer tafsil. The cover list
                    // needs SanadNo, UserGuid and A2re_ReceptionDate. The sanad is saved with
                    // both, tagged as a Reception document of this cheque's Guid.
                    var sanad = await GenerateSanadA2reAsync(system, token, tranName);
                    var list = await GetSanadCoverListAsync(system);
                    ret.AddReturnedValue(
                        await sanad.SaveAsync(system, token, true, true, tranName, list,
                            new Tuple<Document, Guid>(Document.Reception, Guid)));
                }

                // If the sanad save or the transaction start failed, the cheque is not saved. The
                // finally block still closes an owned transaction.
                if (ret.HasError)
                {
                    return ret;
                }


                // The cheque itself is saved as a one-element list under MasterGuid, or Guid.Empty
                // when it has none.
                ret.AddReturnedValue(
                    await ClsCache.GetCache(ContextGuid).CacheRepository.IReceptionCheckRepository.SaveAsync(
                        new List<ReceptionCheckBusiness> {this}, MasterGuid ?? Guid.Empty, tryCount, token,
                        tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Only a transaction this call began, and actually opened, is closed here.
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName,
                        ret.HasError));
                }

                // Raised after the transaction is closed, for every error-free Management save,
                // not only opening-balance ones. Provider and None saves raise nothing.
                if (!ret.HasError && system == EnSystem.Management)
                {
                    ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.ChequM.RaiseOperationSaved(this,
                        EventArgs.Empty);
                }
            }

            return ret;
        }

        /// <summary>
        /// Filtered listing returning report objects, not full cheques. Both FixDataAsync overloads
        /// start from it.
        /// </summary>
        public static Task<IEnumerable<ReceptionCheckReportBusiness>> GetAllAsync(string contextGuid,
            ReceptionChequeFilter filter, CancellationToken token, string tranName = "") =>
            ClsCache.GetCache(contextGuid)
                .CacheRepository.IReceptionCheckRepository.GetAllAsync(filter, token, tranName);

        /// <summary>
        /// Finds the tafsil of the bank the cheque was last transferred to, or Guid.Empty when
        /// there is none.
        /// </summary>
        public async Task<Guid> GetBankVagozarGuidAsync(CancellationToken token = new CancellationToken(), string tranName = "")
        {
            try
            {
                var listChequeM = await ChequeMOperationBusiness.GetAllAsync(ContextGuid, new ChequeMOperationFilter
                {
                    ChequeGuid = Guid
                }, token, tranName);
                if (listChequeM == null || !listChequeM.Any())
                {
                    return Guid.Empty;
                }

                // Sorted by Ordinal descending before filtering, so the first match is the latest
                // transfer. For example, ordinals 1 and 2 TransferredToBank and 3 Cleared select
                // ordinal 2.
                var cheqM = listChequeM.OrderByDescending(q => q.Ordinal).Where(q => q.NewState == ENUMCheck.TransferredToBank)
                    .FirstOrDefault();
                if (cheqM == null)
                {
                    return Guid.Empty;
                }

                // A null DebitTafsilGuid also yields Guid.Empty, so callers cannot tell it apart
                // from there being no transfer.
                return cheqM.DebitTafsilGuid ?? Guid.Empty;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }


        /// <summary>
        /// Builds, but does not save, a temporary grouping sanad for an opening-balance cheque.
        /// Both A2re_PardazandeTafsilGuid and SanadNo must have values.
        /// </summary>
        public async Task<SanadBusiness> GenerateSanadA2reAsync(EnSystem system, CancellationToken token,
            string tranName)
        {
            try
            {
                var userSource = ClsCache.GetCache(ContextGuid).Source;
                // The payer tafsil is loaded only for its Name in the sanad description.
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.None,
                    A2re_PardazandeTafsilGuid.Value, tranName, token);
                // A fresh guid is used unless a sanad with this number exists. In that case the
                // new object takes that sanad's Guid, keeping its identity.
                var oldGuid = Guid.NewGuid();
                var oldSanad = await SanadBusiness.GetAsync(ContextGuid, SanadNo.Value, token, tranName);

                if (oldSanad != null)
                {
                    oldGuid = oldSanad.Guid;
                }

                var sanad = new SanadBusiness(ContextGuid, (int)SanadNo)
                {
                    ChangeStatus = EntityChangeSt.New,
                    ContextGuid = ContextGuid,
                    DateM = DateTime.Now,
                    Description = "چک دریافتی ابتدای دوره (" + BankName + " - " + Number + ")" +
                                  " ** طرف حساب "
                                  + tafsil.Name +
                                  " ** سررسید " + DateSh,
                    Guid = oldGuid,
                    IsTemp = true,
                    Modified = DateTime.Now,
                    SanadNo = SanadNo ?? 0,
                    SanadSt = SanadSt.Temporary,
                    SanadType = SanadType.Grouping,
                    Source = userSource,
                    UserGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid),
                    Status = true
                };

                //Debit Det
                Sanad_DetBusiness debit = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.Reception,
                    sanad.NextOrdinal())
                {
                    Credit = decimal.Zero,
                    Debit = Price,
                    DateSarresid = Date,
                    RowDesc = sanad.Description,
                    Guid = Guid.NewGuid(),
                    MasterGuid = sanad.Guid,
                    Modified = DateTime.Now,
                    Serial = Number,
                    Status = true
                };

                // The debit row uses this cheque's DebitMoeinGuid and DebitTafsilGuid; SaveAsync
                // has already defaulted an empty moein.
                await debit.SetMoeinGuidAsync(DebitMoeinGuid);
                await debit.SetTafsilGuidAsync(DebitTafsilGuid, "", token);


                // The debit row is added before the credit row's ordinal is requested from the
                // sanad.
                await sanad.AddToListSanadAsync(debit, system, token);

                //Credit Det
                Sanad_DetBusiness credit = new Sanad_DetBusiness(ContextGuid, system, Guid, Document.Reception,
                    sanad.NextOrdinal())
                {
                    Credit = Price,
                    Debit = decimal.Zero,
                    DateSarresid = Date,
                    RowDesc = sanad.Description,
                    Guid = Guid.NewGuid(),
                    MasterGuid = sanad.Guid,
                    Modified = DateTime.Now,
                    Serial = Number,
                    Status = true
                };
                // The credit row uses a fixed default moein and sets no tafsil. Both rows carry
                // Price, so debit and credit totals match.
                await credit.SetMoeinGuidAsync(ParentDefaults.MoeinCoding.CLSMoein15);
                await sanad.AddToListSanadAsync(credit, system, token);
                return sanad;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }


        /// <summary>
        /// Validates the cheque, and as a side effect replaces an empty or null DebitTafsilGuid
        /// with a default tafsil.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, CancellationToken token = new CancellationToken(),
            string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // This assignment happens even when validation later adds errors.
                if (DebitTafsilGuid == Guid.Empty || DebitTafsilGuid == null)
                {
                    DebitTafsilGuid = ParentDefaults.TafsilCoding.CLSTafsil29766;
                }
                
                // Zero or negative prices add an error, but checking continues, so several errors
                // can collect.
                if (Price <= decimal.Zero)
                {
                    res.AddError(system,
                        "مبلغ سند دریافتنی(چک مشتری) معتبر نمیباشد.");
                }

                // Provider returns after the price check, without comparing against the stored
                // copy.
                if (system == EnSystem.Provider)
                {
                 
                    return res;
                }

                // A stored cheque whose status is not Undetected cannot change price or status,
                // unless the new status is Undetected. For example, stored Cleared at 100 edited
                // to 120 errors, while edited to Undetected passes.
                var obj = await GetAsync(ContextGuid, Guid, token, tranName);
                if (obj != null && obj.Status != ENUMCheck.Undetected)
                {
                    if (obj.Price != Price || obj.Status != Status)
                    {
                        if (Status != ENUMCheck.Undetected)
                        {
                            res.AddError(system,
                                "چک جاری در وضعیت " + obj.Status.GetDisplay() + " می باشد که قابل ویرایش نمی باشد");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

 

        /// <summary>
        /// Lists the cheques of one master, serialized through the static semaphore.
        /// </summary>
        public static async Task<List<ReceptionCheckBusiness>> GetAllAsync(string contextGuid, Guid masterGuid,
            CancellationToken token = new CancellationToken(), string tranName = "")
        {
            var semaphoreHasBeenTaken = false;
            // The wait is outside try, and the flag guards Release, so the semaphore is released
            // only if it was taken.
            await _connectionPoolSemaphore.WaitAsync();
            try
            {
                semaphoreHasBeenTaken = true;
                return await ClsCache.GetCache(contextGuid).CacheRepository.IReceptionCheckRepository
                    .GetAllAsync(masterGuid, token, tranName);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                {
                    _connectionPoolSemaphore.Release();
                }
            }
        }

        /// <summary>
        /// For opening-balance cheques, removes the linked sanad when it has rows but none of them
        /// points to the cheque through AsGuid.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid,
            EnSystem system,
            CancellationToken token = new CancellationToken())

        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var listCheque = await GetAllAsync(contextGuid, new ReceptionChequeFilter(), token);
                if (listCheque == null || !listCheque.Any())
                {
                    return res;
                }

                // Keeps only Aval2re cheques that are not IsEnteghali, the same set SaveAsync
                // builds sanads for.
                listCheque = listCheque?.Where(q => q.Aval2re && !q.IsEnteghali);

                if (listCheque == null || !listCheque.Any())
                {
                    return res;
                }


                foreach (var item in listCheque)
                {
                    // Null items and missing or non-positive sanad numbers are skipped.
                    if (item?.SanadNo > 0)
                    {
                        var sanad = await SanadBusiness.GetAsync(contextGuid, item.SanadNo.Value, token);
                        // Sanads that are missing or have no rows are left alone. Only a non-empty
                        // sanad with no row for this cheque is removed.
                        if (sanad?.ListSanad_Det != null && sanad.ListSanad_Det.Any() == true)
                        {
                            if (!sanad.ListSanad_Det.Any(q => q.AsGuid == item.Guid))
                            {
                                // Each removal result is added to res and the loop continues, so
                                // one failure does not stop the others.
                                res.AddReturnedValue(await sanad.RemoveAsync(system, 1, "", token,
                                    new Tuple<Document, Guid>(Document.Reception, sanad.Guid)));
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// Builds the two cover rows passed with the opening-balance sanad: one credit and one
        /// debit of Price, with otherwise identical fields. Provider gets null.
        /// </summary>
        public Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(EnSystem system)
        {
            try
            {
                if (system == EnSystem.Provider)
                {
                    // SaveAsync calls this only under Management, so its path does not reach this
                    // branch.
                    return null;
                }

                var list = new List<ViewSanadDetailCoverBusiness>();
                {
                    // Credit row. The .Value reads need A2re_ReceptionDate, UserGuid and SanadNo
                    // to be set. SaveAsync fills the last two, but the reception date must come
                    // from the caller.
                    list.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                    {
                        DebitMoeinGuid = DebitMoeinGuid,
                        DebitTafsilGuid = DebitTafsilGuid,
                        Date = A2re_ReceptionDate.Value,
                        AsGuid = Guid,
                        AsType = DocumentDet.Reception,
                        AsTypeDocument = Document.Reception,
                        Debit = decimal.Zero,
                        Credit = Price,
                        CashierGuid = UserGuid.Value,
                        SanadNo = SanadNo.Value,
                        SanadSt = SanadSt.Temporary,
                        Id2 = 0,
                        CreditMoeinGuid = CreditA2reMoeinGuid,
                        CreditTafsilGuid = CreditA2reTafsilGuid,
                        SanadDesc = Description,
                        RDesc = "",
                        DateMoaser = Date,
                        DetailGuid = Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = null,
                        DecimalPrice = decimal.Zero,
                        DecimalQt = decimal.Zero,
                        DepotGuid = null,
                        Modified = DateTime.Now,
                        Price = decimal.Zero,
                        ProductGuid = null,
                        Qt = decimal.Zero,
                        Qt2 = decimal.Zero,
                        RBazaryab = decimal.Zero,
                        RDiscount = decimal.Zero,
                        Serial = Number,
                        Status = true,
                        VahedGuid = null
                    });
                    // Debit row with the same accounts and guids, so the two rows together balance
                    // at Price.
                    list.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                    {
                        DebitMoeinGuid = DebitMoeinGuid,
                        DebitTafsilGuid = DebitTafsilGuid,
                        Date = A2re_ReceptionDate.Value,
                        AsGuid = Guid,
                        AsType = DocumentDet.Reception,
                        AsTypeDocument = Document.Reception,
                        Debit = Price,
                        Credit = decimal.Zero,
                        CashierGuid = UserGuid.Value,
                        SanadNo = SanadNo.Value,
                        SanadSt = SanadSt.Temporary,
                        Id2 = 0,
                        CreditMoeinGuid = CreditA2reMoeinGuid,
                        CreditTafsilGuid = CreditA2reTafsilGuid,
                        SanadDesc = Description,
                        RDesc = "",
                        DateMoaser = Date,
                        DetailGuid = Guid,
                        Guid = Guid.NewGuid(),
                        DecimalGuid = null,
                        DecimalPrice = decimal.Zero,
                        DecimalQt = decimal.Zero,
                        DepotGuid = null,
                        Modified = DateTime.Now,
                        Price = decimal.Zero,
                        ProductGuid = null,
                        Qt = decimal.Zero,
                        Qt2 = decimal.Zero,
                        RBazaryab = decimal.Zero,
                        RDiscount = decimal.Zero,
                        Serial = Number,
                        Status = true,
                        VahedGuid = null
                    });
                    // No asynchronous work is done; the list is wrapped in a completed task.
                    return Task.FromResult(list);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }


        /// <summary>
        /// Repoints cheque and cheque-operation tafsils that are empty, default or not a cash box
        /// to the first cash box returned by SandoghBusiness.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid,
            CancellationToken token = new CancellationToken())

        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var filter = new ReceptionChequeFilter();
                var listCheque = await GetAllAsync(contextGuid, filter, token);

                if (listCheque == null || !listCheque.Any())
                {
                    return res;
                }

                // With no cash boxes there is no target, so nothing is changed.
                var listSandouq = await SandoghBusiness.GetAllAsync(contextGuid, EnSystem.None, "", true, "", token);
                if (listSandouq == null || !listSandouq.Any())
                {
                    return res;
                }

                // The first listed cash box is the single fallback target for every repair below.
                var sandouqGuid = listSandouq.FirstOrDefault().Guid;


                foreach (var item in listCheque)
                {
                    if (item is not null)
                    {
                        // The listing returns report objects, so each cheque is reloaded in full
                        // before it is changed and saved.
                        var receptionCheque = await GetAsync(contextGuid, item.Guid, token);
                        if (receptionCheque is not null)
                        {
                            // A null debit tafsil, or one that is not a cash box, is replaced. The
                            // save uses Provider, so it builds no opening-balance sanad and raises
                            // no event.
                            if (receptionCheque.DebitTafsilGuid == null || !listSandouq.Select(q => q.Guid)
                                    .Contains(receptionCheque.DebitTafsilGuid ?? Guid.Empty))
                            {
                                receptionCheque.DebitTafsilGuid = sandouqGuid;

                                res.AddReturnedValue(await receptionCheque.SaveAsync(EnSystem.Provider, token: token));


                                // This continue also skips the cheque-operation repair below for a
                                // repointed cheque without a master.
                                if ((receptionCheque.MasterGuid ?? Guid.Empty) == Guid.Empty)
                                {
                                    continue;
                                }

                                var reception = await ReceptionBusiness.GetAsync(contextGuid,
                                    receptionCheque.MasterGuid.Value, EnSystem.None, null, true, token);
                                if (reception is null)
                                {
                                    continue;
                                }

                                // The reception master is saved again after one of its cheques
                                // changed.
                                res.AddReturnedValue(
                                    await reception.SaveAsync(EnSystem.None, token: token));
                            }


                            // Operations are repaired for every cheque that reaches this point,
                            // whether or not the cheque itself was changed.
                            var filterChequeM = new ChequeMOperationFilter {ChequeGuid = item.Guid};
                            var chequeMs = await ChequeMOperationBusiness.GetAllAsync(contextGuid, filterChequeM, token);

                            if (chequeMs != null && chequeMs.Any())
                            {
                                foreach (var chequeM in chequeMs)
                                {
                                    // Every operation except kharjshode has all three affect flags
                                    // set to true.
                                    if (chequeM.NewState != ENUMCheck.kharjshode)
                                    {
                                        chequeM.IsDebitTafsilAffective = true;
                                        chequeM.IsCreditTafsilAffective = true;
                                        chequeM.IsSanadAffective = true;
                                    }

                                    // An empty debit tafsil, or the default one
                                    // CheckValidationAsync assigns, is replaced by the cash box.
                                    if ((chequeM.DebitTafsilGuid ?? Guid.Empty) == Guid.Empty ||
                                        chequeM.DebitTafsilGuid == ParentDefaults.TafsilCoding.CLSTafsil29766)
                                    {
                                        chequeM.DebitTafsilGuid = sandouqGuid;
                                    }

                                    if ((chequeM.CreditTafsilGuid ?? Guid.Empty) == Guid.Empty ||
                                        chequeM.CreditTafsilGuid == ParentDefaults.TafsilCoding.CLSTafsil29766)
                                    {

                                        // Reads DebitTafsilGuid after the debit fix above, so an
                                        // empty or default debit account is the first cash box here.
                                        if (chequeM.NewState == ENUMCheck.Refunded)
                                        {
                                            chequeM.CreditTafsilGuid = chequeM.DebitTafsilGuid.Value;
                                        }
                                        else
                                        {
                                            chequeM.CreditTafsilGuid = sandouqGuid;
                                        }
                                    }

                                    // Operations leaving Undetected must credit a cash box. This
                                    // overrides the Refunded choice too. For example, debit X that
                                    // is not a cash box gives credit X above, then resets it to
                                    // the cash box here.
                                    if (chequeM.OldState == ENUMCheck.Undetected && 
                                        listSandouq.Select(q => q.Guid).Contains(chequeM.CreditTafsilGuid ?? Guid.Empty) == false)
                                    {
                                        chequeM.CreditTafsilGuid = sandouqGuid;
                                    }

                                    // Each operation is saved even if nothing changed, and each
                                    // result is collected in res.
                                    res.AddReturnedValue(await chequeM.SaveAsync(EnSystem.None, token: token));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                res.AddReturnedValue(e);
            }

            return res;
        }

        /// <summary>
        /// The short description is the same text as AndroidPrintText.
        /// </summary>
        public override Task<string> GetShortDescriptionAsync(EnSystem system, CancellationToken token = new CancellationToken(),
            string tranName = "")
        {
            return Task.FromResult(AndroidPrintText);
        }
    }
}
