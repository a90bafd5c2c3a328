/*
 * Holds one received cheque and the work around it: loading it and related records through the
 * per-context cache repository, checking edits, and saving it inside a transaction. For
 * opening-period cheques (Aval2re) it also builds a balancing two-row sanad before the cheque
 * itself is stored. Static members take a contextGuid and resolve everything through
 * ClsCache.GetCache(contextGuid); instance members use the ContextGuid given to the constructor.
 * The save and status-change methods open their own transaction when no tranName is passed and, in
 * finally, settle it by whether the result holds an error. Two static semaphores are shared by
 * every instance, while the loaded tafsil and reception are cached per instance.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Accounting.Khazane.Reception;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Details;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.MetaData;
using PacketParser.Filters;
using PacketParser.Records;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// Combines the khazane-detail base with the IReceptionCheck contract, so the same object
    /// serves the generic khazane code paths and the cheque-specific ones.
    /// </summary>
    public class ReceptionCheckBusiness : BaseKhazaneDetail, IReceptionCheck
    {
        /// <summary>
        /// Hides the base Price so that every assignment goes through SetPrice with EnSystem.None,
        /// while reads still return the base value.
        /// </summary>
        public new decimal Price { get => base.Price; set => SetPrice(EnSystem.None, value); }
        public string ShortDescription => Description;
        /// <summary>
        /// Seen through IReceptionCheck, a missing master reads as Guid.Empty instead of null;
        /// setting it writes into the same MasterGuid the rest of the class reads.
        /// </summary>
        Guid IReceptionCheck.MasterGuid { get => MasterGuid ?? Guid.Empty; set => MasterGuid = value; }
        /// <summary>
        /// Personal cheques report KhazaneType.Shakhsi and all others KhazaneType.Eshkhas, so the
        /// type is derived and cannot be set on its own.
        /// </summary>
        public override KhazaneType Type
        {
            get => Personal ? KhazaneType.Shakhsi : KhazaneType.Eshkhas;
        }

        /// <summary>
        /// Through IHasStatus the cheque counts as active only in the vosolshode state; every other
        /// ENUMCheck value reads as false.
        /// </summary>
        bool IHasStatus.Status => this.Status == ENUMCheck.vosolshode;


        public string BankName { get; set; }

        /// <summary>
        /// The cheque's own date: GenerateSanadA2reAsync writes it as DateSarresid on both sanad
        /// rows, and GetSanadCoverListAsync writes it as DateMoaser.
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// DateM is the base-class date and maps straight onto Date, so code working on the base
        /// type reads and writes the same value.
        /// </summary>
        public override DateTime DateM
        {
            get { return Date; }
            set { Date = value; }
        }

        /// <summary>
        /// Excluded from JSON because it is recomputed from Date on every read through
        /// Calendar.MiladiToShamsi.
        /// </summary>
        [JsonIgnore]
        public string DateSh
        {
            get
            {
                return Calendar.MiladiToShamsi(Date);
            }
        }

        /// <summary>
        /// VisitorGuid is not read anywhere in this class.
        /// </summary>
        public Guid? VisitorGuid { get; set; }

        /// <summary>
        /// Status of the reception check
        /// </summary>
        public ENUMCheck Status { get; set; }
        /// <summary>
        /// ServerStatus is not used by any member shown here.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }

        /// <summary>
        /// This explicit IHasMasterGuid implementation is an auto-property with its own storage,
        /// separate from MasterGuid and from the IReceptionCheck mapping above, so a value set
        /// through one of them is not seen through the other.
        /// </summary>
        Guid IHasMasterGuid.MasterGuid { get; set; }


        /// <summary>
        /// When true, SaveAsync skips sanad generation even for Aval2re cheques, and the
        /// sanad-repair FixDataAsync leaves the cheque out.
        /// </summary>
        public bool IsEnteghali { get; set; }


        public Guid? UserGuid { get; set; }


        /// <summary>
        /// Backing field that never holds Guid.Empty; the setter below turns it into null.
        /// </summary>
        private Guid? a2re_PardazandeTafsilGuid;
        /// <summary>
        /// The payer's tafsil for opening-period cheques; GetTafsilAsync and GenerateSanadA2reAsync
        /// call .Value on it, so it must be set before either one runs for an Aval2re cheque.
        /// </summary>
        public Guid? A2re_PardazandeTafsilGuid
        {
            get => a2re_PardazandeTafsilGuid;
            set
            {
                // Turning Guid.Empty into null lets callers test HasValue alone instead of
                // checking for both null and empty.
                a2re_PardazandeTafsilGuid = value == Guid.Empty ? null : value;
            }
        }

        private Guid? a2re_PardazandeMoeinGuid;
        public Guid? A2re_PardazandeMoeinGuid
        {
            get => a2re_PardazandeMoeinGuid;
            set
            {
                a2re_PardazandeMoeinGuid = value == Guid.Empty ? null : value;
            }
        }

        /// <summary>
        /// Becomes the Date of both cover rows in GetSanadCoverListAsync, which calls .Value on it,
        /// so an Aval2re cheque saved under EnSystem.Account needs it set.
        /// </summary>
        public DateTime? A2re_ReceptionDate { get; set; }
        /// <summary>
        /// Marks an opening-period cheque; together with IsEnteghali and the system it decides
        /// whether SaveAsync builds a sanad, and it picks the tafsil branch in GetTafsilAsync.
        /// </summary>
        public bool Aval2re { get; set; }
        public string Description { get; set; }
        public string HesabNum { get; set; }
        public string Number { get; set; }
        public bool Personal { get; set; }
        /// <summary>
        /// Stored as a number, while NextPoshtNomreAsync returns the next values as a string.
        /// </summary>
        public long PoshtNomreh { get; set; }
        /// <summary>
        /// Left as Guid.Empty, SaveAsync fills it from the CheckMCoding reception debit moein in
        /// local settings before building the sanad.
        /// </summary>
        public Guid DebitMoeinGuid { get; set; }
        public Guid? DebitTafsilGuid { get; set; }
        /// <summary>The payer's detail account, as the cheque view gives it.</summary>
        public Guid? TafsilGuid { get; set; }

        /// <summary>
        /// Copied as the credit moein and tafsil into both cover rows built by
        /// GetSanadCoverListAsync.
        /// </summary>
        public Guid? CreditA2reMoeinGuid { get; set; }
        public Guid? CreditA2reTafsilGuid { get; set; }
        public bool SayadiRegistered { get; set; }

        /// <summary>
        /// A short label built from the Persian prefix, Number and BankName;
        /// GetShortDescriptionAsync returns it as well, so changing it changes both.
        /// </summary>
        [JsonIgnore]
        public string AndroidPrintText
        {
            get => "چک ش" + Number + " " + BankName;
        }


        [JsonIgnore]
        public string PriceString
        {
            // N0 gives a grouped whole number with no decimals, for example 1234567 becomes
            // 1,234,567 under a culture that groups with commas; the separators follow the current
            // culture.
            get => Price.ToString("N0");
        }

        /// <summary>
        /// Unlike DateSh, this converts Modified and not the cheque Date, so it shows when the
        /// object was last stamped.
        /// </summary>
        [JsonIgnore]
        public string ReceptionDateSh
        {
            get
            {
                return Calendar.MiladiToShamsi(Modified);
            }
        }

        [JsonIgnore]
        public bool IsChecked { get; set; }
        /// <summary>
        /// An empty or non-positive SanadNo is replaced in SaveAsync by SanadBusiness.NextIdAsync;
        /// GenerateSanadA2reAsync and GetSanadCoverListAsync both call .Value on it.
        /// </summary>
        public int? SanadNo { get; set; }
        /// <summary>
        /// Static and created with one slot, so GetReceptionMasterAsync runs one call at a time
        /// across every cheque instance, not just per object.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);


        /// <summary>
        /// Caches the resolved tafsil for this instance; it is only filled when a lookup returns a
        /// value, so a null result is looked up again on the next call.
        /// </summary>
        private TafsilBusiness _tafsil;
        /// <summary>
        /// Resolves the counterpart tafsil in one of three ways, chosen by Status and Aval2re, and
        /// keeps the first non-null result for every later call even if Status changes afterwards.
        /// </summary>
        public async Task<TafsilBusiness> GetTafsilAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            try
            {
                // Once cached, the system argument of later calls has no effect, because the
                // stored tafsil is returned as is.
                if (_tafsil != null) return _tafsil;


                //دریافت تفصیل بازگشت چک 
                if (this.Status == ENUMCheck.A_Returned_Buyer || this.Status == ENUMCheck.A_Returned_Supplier)
                {
                    //بازگشت 
                    var receptionEntezami = await ReceptionChequeEntezamiBusiness.GetAsync(ContextGuid, this.Guid, token, tranName);
                    // Returned cheques take the debit tafsil of their
                    // ReceptionChequeEntezamiBusiness record; when that record or its tafsil is
                    // missing or empty, _tafsil stays null and null is returned.
                    if (receptionEntezami?.DebitTafsilGuid != null && receptionEntezami.DebitTafsilGuid != Guid.Empty)
                    {
                        // The tafsil is looked up with an empty string and the token; tranName is
                        // not passed to this lookup.
                        _tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, receptionEntezami.DebitTafsilGuid.Value,
                            "", token);
                    }
                }
                else if (this.Aval2re)
                {
                    // Opening-period cheques have no reception master to read from, so the payer
                    // tafsil stored on the cheque is used.
                    _tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, A2re_PardazandeTafsilGuid.Value,
                        "", token);
                }
                else
                {
                    // Otherwise the tafsil comes from the master reception report, which needs
                    // MasterGuid to hold a value.
                    var recive = await ReceptionReportBusiness.GetAsync(ContextGuid, MasterGuid.Value,
                        token, tranName);
                    _tafsil = await TafsilBusiness.GetAsync(ContextGuid, system, recive.TafsilGuid,
                        "", token);
                }

                // May still be null in the returned-cheque branch when no debit tafsil was found.
                return _tafsil;
            }

            catch (Exception ar)
            {
                // Errors are logged and rethrown, so callers see the original exception.
                Log.Error(ar, "");
                throw;
            }
        }

        public string SayadiNationalCode { get; set; }
        public string SayadiIdentity { get; set; }
        public string SayadiName { get; set; }
        public ReceptionChequeMetaData MetaData { get; set; }



        /// <summary>
        /// Filled lazily by GetReceptionMasterAsync, or set directly through SetReceptionMaster
        /// when the caller already has the reception loaded.
        /// </summary>
        private ReceptionBusiness _reception;

        /// <summary>
        /// Builds a one-line summary for display from the date, number, bank, account number and
        /// description, then adds a type label and the display name of Status.
        /// </summary>
        [JsonIgnore]
        public override string DescriptionForUi
        {
            get
            {
                var result = "تاریخ سررسید : " + Calendar.MiladiToShamsi(this.Date) + " * شماره : " + this.Number
                    + " * بانک : " + this.BankName + " *  شماره حساب : " + this.HesabNum + " * شرح: " + this.Description + " * ";

                // Personal selects which of the two Persian type labels is added, matching the
                // Shakhsi/Eshkhas split in Type.
                if (!this.Personal)
                {
                    result = result + "نوع : چک اشخاص ";
                }
                else
                {
                    result = result + "نوع : چک شخصی ";
                }
                // PacketParser.Utilities.GetDisplay supplies the user-facing text for the current
                // ENUMCheck value.
                result = result + " وضعیت در سیستم : " + PacketParser.Utilities.GetDisplay(this.Status);

                return result;
            }
        }

        /// <summary>
        /// Identifies this entity as a ReceptionCheck part for the base class.
        /// </summary>
        public override FileManagement_Parts Part => FileManagement_Parts.ReceptionCheck;

        /// <summary>
        /// Stamped with the local time when the object is created; ReceptionDateSh reads it.
        /// </summary>
        public DateTime Modified { get; set; } = DateTime.Now;

        /// <summary>
        /// Only the context is set here; every repository, settings and transaction lookup in this
        /// class depends on it.
        /// </summary>
        public ReceptionCheckBusiness(string contextGuid)
        {
            this.ContextGuid = contextGuid;
        }



        /// <summary>
        /// Returns the master reception, loading it once and caching it in _reception; it returns
        /// null when MasterGuid has no value or when loading throws, because the exception is
        /// logged and not rethrown.
        /// </summary>
        public async Task<ReceptionBusiness> GetReceptionMasterAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            bool semaphoreHasBeenTaken = false;
            try
            {
                // The wait takes no cancellation token, so a caller blocked behind another load
                // cannot be cancelled here.
                await _databaseSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;

                // An earlier result, whether loaded here or injected by SetReceptionMaster, is
                // reused without checking that it still matches MasterGuid.
                if (_reception == null)
                {
                    if (this.MasterGuid.HasValue)
                    {
                        _reception = await ReceptionBusiness.GetAsync(ContextGuid, this.MasterGuid.Value, system, token: token, tranName: tranName);
                    }
                }

                return _reception;
            }
            catch (Exception ar)
            {
                Log.Error(ar, "");
                return null;
            }
            finally
            {
                // The flag guarantees that Release runs only after a successful wait, so an
                // exception before the slot is taken cannot free a slot this call never held.
                if (semaphoreHasBeenTaken)
                {
                    _databaseSemaphore.Release();
                }
            }
        }
        /// <summary>
        /// Lets a caller that already holds the master reception store it, so
        /// GetReceptionMasterAsync returns it without touching the repository or the
        /// semaphore-guarded load.
        /// </summary>
        public void SetReceptionMaster(ReceptionBusiness value)
        {
            _reception = value;
        }



        /// <summary>
        /// Loads a cheque by guid, sets its Status and saves it back under its master guid; errors
        /// go into the result and are not thrown.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ChangeStatusAsync(string contextGuid, EnSystem system, Guid guidCheck, ENUMCheck Status, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            // An empty tranName means this method owns the transaction: it creates a fresh name,
            // begins the transaction and settles it in finally.
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }


            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // The begin result is added to ret, so a failed begin shows up as an error and the
                // settle step in finally sees it.
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.True);
                }


                List<ReceptionCheckBusiness> list = new List<ReceptionCheckBusiness>();

                // The lookup passes no tranName, so it does not run inside the transaction begun
                // above.
                var obj = await GetAsync(contextGuid, guidCheck, token);
                if (obj == null)
                {
                    // Returning from inside try still runs finally, so an owned transaction is
                    // settled with HasError true after this error.
                    ret.AddError(system, "Object is Null", "obj");
                    return ret;
                }

                // Only Status is changed; the cheque is saved without running
                // CheckValidationAsync.
                obj.Status = Status;
                list.Add(obj);

                // A missing master is passed as Guid.Empty through GetValueOrDefault.
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IReceptionCheckRepository.SaveAsync(list, obj.MasterGuid.GetValueOrDefault(), tryCount, token, tranName: tranName), ReturnedState.True);

            }
            catch (Exception ar)
            {
                Log.Error(ar, "");
                ret.AddReturnedValue(ar, "");
            }
            finally
            {
                // A transaction supplied by the caller is left open here for the caller to settle.
                if (autoTran)
                {
                    // ClsCache.TransactionDestiny receives ret.HasError, so the outcome of the
                    // owned transaction follows whether any earlier step added an error.
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError), ReturnedState.True);
                }
            }


            return ret;
        }


        /// <summary>
        /// Asks the repository for the next back-number values for checkCount cheques; the
        /// numbering is done by the repository.
        /// </summary>
        public static async Task<string> NextPoshtNomreAsync(string contextGuid, int checkCount, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IReceptionCheckRepository.NextPoshtNomreAsync(checkCount, token, tranName: tranName);
        }

        /// <summary>
        /// Loads a single cheque by guid through the context's cache repository.
        /// </summary>
        public static async Task<ReceptionCheckBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IReceptionCheckRepository.GetAsync(guid, token, tranName: tranName);
        }

        /// <summary>
        /// Saves this cheque, and for an Aval2re cheque that is not IsEnteghali under
        /// EnSystem.Account it first builds and saves the matching sanad in the same transaction;
        /// afterwards it raises the ChequM saved event when the system is Account and no error was
        /// recorded.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }


            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // Guards the settle step in finally, so it runs only when the owned transaction was at
            // least attempted.
            bool transactionHasBeenCreated = false;

            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.True);
                }

                transactionHasBeenCreated = true;
                List<ViewSanadDetailCoverBusiness> list;

                // The sanad branch runs only when no error is pending, the cheque is an
                // opening-period one, it is not IsEnteghali, and the system is Account; the other
                // systems save the cheque row alone.
                if (!ret.HasError && Aval2re && !IsEnteghali && system == EnSystem.Account)
                {
                    // Defaults must be filled in this order before the sanad is built: the cashier
                    // user for the cover rows, the sanad number used by both builders, and the
                    // debit moein used by the debit row.
                    if (UserGuid == null || UserGuid == Guid.Empty) UserGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                    // A missing or non-positive SanadNo gets the next sanad id, for example
                    // SanadNo null or 0 leads to a new id, while SanadNo 57 is kept and 57 is
                    // reused.
                    if (SanadNo == null || SanadNo <= 0) SanadNo = await SanadBusiness.NextIdAsync(ContextGuid, token, tranName);
                    // Guid.Empty is treated as unset, so a debit moein chosen by the caller is
                    // kept.
                    if (this.DebitMoeinGuid == Guid.Empty) this.DebitMoeinGuid = (await LocalSettingBusiness.GetSettingAsync(ContextGuid, token, tranName)).CodeSetting.CheckMCoding.Debit_MoeinGuid_Reception;

                    // Built before the cover list because both read the defaults filled in just
                    // above.
                    var sanad = await GenerateSanadA2reAsync(system, token, tranName);

                    list = await GetSanadCoverListAsync(system);
                    // The autoSanadItemsForSave tuple links the sanad to this cheque's Guid as a
                    // ReceptionCheck document.
                    ret.AddReturnedValue(await sanad.SaveAsync(system, token, true, tranName, lst: list, autoSanadItemsForSave: new[] { new Tuple<Document, Guid>(Document.ReceptionCheck, Guid) }), ReturnedState.True);
                }

                // An error from beginning the transaction or from saving the sanad stops the
                // method before the cheque row is written; finally still settles the transaction.
                if (ret.HasError) return ret;

                // The cheque is written even when no sanad was built, with a missing master passed
                // as Guid.Empty.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IReceptionCheckRepository.SaveAsync(new List<ReceptionCheckBusiness> { this }, MasterGuid.GetValueOrDefault(), tryCount, token, tranName), ReturnedState.True);
            }
            catch (Exception ar)
            {
                Log.Error(ar, "");
                ret.AddReturnedValue(ar);
            }
            finally
            {
                // The non-short-circuit & has the same result as && here, because both operands
                // are plain booleans.
                if (autoTran & transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError), ReturnedState.True);
                }

                // The event is raised after the transaction is settled, so handlers run once the
                // outcome is decided; Reception and other systems never raise it.
                if (!ret.HasError && system == EnSystem.Account)
                {
                    ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.ChequM.RaiseOperationSaved(this, EventArgs.Empty);
                }
            }


            return ret;
        }


        /// <summary>
        /// Returns report rows for every cheque matching the filter; FixDataAsync passes an empty
        /// filter to get all of them.
        /// </summary>
        public static async Task<IEnumerable<ReceptionCheckReportBusiness>> GetAllAsync(string contextGuid, ReceptionChequeFilter filter, CancellationToken token = default, string tranName = "")
        {
            var ret = await ClsCache.GetCache(contextGuid).CacheRepository.IReceptionCheckRepository.GetAllAsync(filter, token, tranName);
            return ret;
        }

        /// <summary>
        /// Created with one initial slot and a maximum of ten, so with matched wait and release the
        /// master-guid GetAllAsync runs one call at a time.
        /// </summary>
        private static SemaphoreSlim _connectionPoolSemaphore = new SemaphoreSlim(1, 10);

        /// <summary>
        /// Finds the tafsil the cheque was handed over to: the operation with the highest Ordinal
        /// among those whose NewState is vagozarshode, for example ordinals 1 (vagozarshode, A), 3
        /// (vagozarshode, B), 4 (vosolshode) give B.
        /// </summary>
        public async Task<Guid> GetBankVagozarGuidAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                var allChequeMOperationList = await ChequeMOperationBusiness.GetAllAsync(ContextGuid, new ChequeMOperationFilter { ChequeGuid = Guid }, token, tranName);
                // A cheque with no operations yields Guid.Empty instead of an error.
                if (allChequeMOperationList == null || !allChequeMOperationList.Any()) return Guid.Empty;

                var vagozarOperation = allChequeMOperationList.OrderByDescending(q => q.Ordinal).FirstOrDefault(q => q.NewState == ENUMCheck.vagozarshode);
                if (vagozarOperation == null) return Guid.Empty;

                // A matching operation with no debit tafsil also yields Guid.Empty, so callers
                // cannot tell it from having no such operation.
                return vagozarOperation.DebitTafsilGuid ?? Guid.Empty;
            }
            catch (Exception ar)
            {
                Log.Error(ar, "");
                throw;
            }
        }

        /// <summary>
        /// Returns every cheque under one master reception, through the repository's
        /// IPersistenceMasterRepository interface, while holding _connectionPoolSemaphore.
        /// </summary>
        public static async Task<List<ReceptionCheckBusiness>> GetAllAsync(string contextGuid, Guid masterGuid, CancellationToken token = default, string tranName = "")
        {
            bool semaphoreHasBeenTaken = false;
            // The wait happens before try, so the flag set inside try is true whenever finally
            // runs, and each successful wait is matched by one Release.
            await _connectionPoolSemaphore.WaitAsync();//Semaphore
            try
            {
                semaphoreHasBeenTaken = true;
                var ret = await ((IPersistenceMasterRepository<ReceptionCheckBusiness>)ClsCache.GetCache(contextGuid).CacheRepository.IReceptionCheckRepository).GetAllAsync(masterGuid, token, tranName);
                return ret;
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
        /// Builds, without saving, an opening-period sanad for this cheque with one debit and one
        /// credit row of Price each, so the sanad balances; for example Price 5,000,000 gives debit
        /// 5,000,000 and credit 5,000,000.
        /// </summary>
        public async Task<SanadBusiness> GenerateSanadA2reAsync(EnSystem system, CancellationToken token, string tranName)
        {
            try
            {
                var source = ClsCache.GetCache(ContextGuid).Source;
                // The payer tafsil's Name goes into the sanad description, so
                // A2re_PardazandeTafsilGuid must be set.
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.UnknownOrAll, A2re_PardazandeTafsilGuid!.Value, tranName, token);

                // A new guid is used unless a sanad already exists under SanadNo, in which case
                // its guid is reused so the rebuilt sanad takes the same identity when saved.
                var oldGuid = Guid.NewGuid();

                var sanad = await SanadBusiness.GetAsync(ContextGuid, SanadNo.Value, token, tranName);
                if (sanad != null)
                {
                    oldGuid = sanad.Guid;
                }

                // Always a fresh object carrying the reused or new guid, marked temporary,
                // permanent type and first-of-period form, dated now and tied to the current
                // cashier.
                sanad = new SanadBusiness(ContextGuid, SanadNo.Value)
                {
                    ChangeStatus = EntityChangeSt.None,
                    ContextGuid = ContextGuid,
                    DateM = DateTime.Now,
                    Description = "چک دریافتی ابتدای دوره (" + BankName + " - " + Number + ") ** طرف حساب " + tafsil.Name + " ** سررسید " + DateSh,
                    Guid = oldGuid,
                    IsTemp = true,
                    Modified = DateTime.Now,
                    SanadNo = SanadNo.Value,
                    SanadSt = SanadSt.Daemi,
                    SanadType = SanadType.FurmSanadAwla,
                    Source = source,
                    UserGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid),
                    Status = true,
                };


                // Debit row: Price on DebitMoeinGuid and DebitTafsilGuid, dated at the cheque
                // Date, with the cheque Number as serial and AsGuid pointing back to this cheque.
                var debit = new Sanad_DetBusiness(contextGuid: ContextGuid,
                           system: system, asGuid: Guid, asType: Document.ReceptionCheck, ordinal: sanad.NextOrdinal())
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

                // The moein is set before the tafsil, and the row is added to the sanad only after
                // both are set.
                await debit.SetMoeinGuidAsync(DebitMoeinGuid);
                await debit.SetTafsilGuidAsync(DebitTafsilGuid, "", token);
                await sanad.AddToListSanadAsync(debit, system, token);

                // Credit row: the same Price credited to the default moein CLSMoein15; NextOrdinal
                // is called after the debit row was added, which places it after that row.
                var credit = new Sanad_DetBusiness(contextGuid: ContextGuid,
                                    system: system,
                                    asGuid: Guid, Document.ReceptionCheck, sanad.NextOrdinal())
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

                // Only a moein is assigned on this row; no tafsil is set for it here.
                await credit.SetMoeinGuidAsync(ParentDefaults.MoeinCoding.CLSMoein15);
                await sanad.AddToListSanadAsync(credit, system, token);


                // The caller saves the result, as SaveAsync does inside its transaction together
                // with the cover list.
                return sanad;
            }
            catch (Exception ar)
            {
                Log.Error(ar, "");
                throw;
            }
        }



        /// <summary>
        /// Gathers validation errors for this cheque into the result without throwing; it may also
        /// fill DebitTafsilGuid with a default as a side effect.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isDeleteAction, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                // An empty debit tafsil is replaced by CLSTafsil29766 before any check, so this
                // change happens even when the checks below then fail.
                if (this.DebitTafsilGuid == null || this.DebitTafsilGuid == Guid.Empty) this.DebitTafsilGuid = ParentDefaults.TafsilCoding.CLSTafsil29766;
                // Zero and negative prices are both rejected, and checking continues so later
                // errors are added too.
                if (this.Price <= 0)
                {
                    res.AddError(system, "مبلغ سند دریافتنی(چک مشتری) معتبر نمیباشد.");
                }

                // For EnSystem.Reception only the price check applies; the stored-state and
                // date-range checks are skipped.
                if (system == EnSystem.Reception)
                {
                    return res;
                }

                // The stored copy is compared with this object to block edits that would move a
                // cheque back from a state other than WaitingForPayment.
                var checkInDb = await GetAsync(ContextGuid, this.Guid, token, tranName);
                // A stored cheque still in WaitingForPayment may be edited freely, and a new
                // cheque with no stored row passes this check.
                if (checkInDb != null && checkInDb.Status != ENUMCheck.WaitingForPayment)
                {
                    // Prevent rolling back into wrong status
                    if (checkInDb.Price != this.Price || checkInDb.Status != this.Status)
                    {
                        // Setting the status back to WaitingForPayment is allowed even when the
                        // price or status differs; for example stored vosolshode with a new Price
                        // and Status vosolshode is rejected, while Status WaitingForPayment
                        // passes.
                        if (this.Status != ENUMCheck.WaitingForPayment)
                        {
                            res.AddError(system, $"چک جاری در وضعیت {PacketParser.Utilities.GetDisplay(checkInDb.Status)} می باشد که قابل ویرایش نمی باشد");
                        }
                    }
                }

                // The due-date range is checked only for Account saves and never on deletes, so a
                // cheque outside the range can still be removed.
                if (system == EnSystem.Account && !isDeleteAction)
                {
                    var acc = await LocalSettingBusiness.GetSettingAsync(ContextGuid, token);
                    var startDate = acc.DateAndTimePriod.ChequeAndInstallmentStartDate;
                    var endDate = acc.DateAndTimePriod.ChequeAndInstallmentEndDate;

                    // Both bounds are inclusive: a Date equal to the start or end date passes.
                    if (this.Date < startDate || this.Date > endDate)
                    {
                        res.AddError(system, "شماره " + this.Number + "\r\n" +
                            $" تاریخ سررسید({Calendar.MiladiToShamsi(this.Date)})" + "\r\n" +
                            $" در بازه مجاز({Calendar.MiladiToShamsi(startDate)} تا {Calendar.MiladiToShamsi(endDate)}) نیست.");
                    }

                }
            }
            catch (Exception ar)
            {
                Log.Error(ar, "");
                res.AddReturnedValue(ar);
            }


            return res;
        }

        /// <summary>
        /// Builds the two cover rows that go with the opening sanad: the first credits Price and
        /// the second debits Price, both carrying the same moein and tafsil pairs and this cheque's
        /// Guid; EnSystem.Reception gets null instead of a list.
        /// </summary>
        public async Task<List<ViewSanadDetailCoverBusiness>> GetSanadCoverListAsync(EnSystem system)
        {
            try
            {
                if (system == EnSystem.Reception) return null;

                List<ViewSanadDetailCoverBusiness> list = new List<ViewSanadDetailCoverBusiness>();
                // Date comes from A2re_ReceptionDate and DateMoaser from the cheque Date;
                // UserGuid, SanadNo and A2re_ReceptionDate must all have values or .Value throws,
                // which is logged and rethrown.
                list.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                {
                    DebitMoeinGuid = DebitMoeinGuid,
                    DebitTafsilGuid = DebitTafsilGuid,
                    Date = A2re_ReceptionDate!.Value,
                    AsGuid = Guid,
                    AsType = DocumentDet.Check,
                    AsTypeDocument = Document.ReceptionCheck,
                    Debit = 0,
                    Credit = Price,

                    CashierGuid = UserGuid!.Value,
                    SanadNo = SanadNo!.Value,
                    SanadSt = SanadSt.Daemi,
                    Id2 = 0,
                    CreditMoeinGuid = CreditA2reMoeinGuid,
                    CreditTafsilGuid = CreditA2reTafsilGuid,
                    SanadDesc = Description,
                    RDesc = "",
                    DateMoaser = Date,
                    DetailGuid = Guid,
                    Guid = Guid.NewGuid(),
                    DecimalGuid = null,
                    DecimalPrice = 0,
                    DecimalQt = 0,
                    DepotGuid = null,
                    Modified = DateTime.Now,

                    Price = 0,
                    ProductGuid = null,
                    Qt = 0,
                    Qt2 = 0,
                    RBazaryab = 0,
                    RDiscount = 0,
                    Serial = Number,
                    Status = true,
                    VahedGuid = null,


                });

                // Mirror of the first row with Debit and Credit swapped, so the pair nets to zero;
                // each row gets its own new Guid.
                list.Add(new ViewSanadDetailCoverBusiness(ContextGuid)
                {
                    DebitMoeinGuid = DebitMoeinGuid,
                    DebitTafsilGuid = DebitTafsilGuid,
                    Date = A2re_ReceptionDate!.Value,
                    AsGuid = Guid,
                    AsType = DocumentDet.Check,
                    AsTypeDocument = Document.ReceptionCheck,
                    Debit = Price,
                    Credit = 0,


                    CashierGuid = UserGuid!.Value,
                    SanadNo = SanadNo!.Value,
                    SanadSt = SanadSt.Daemi,
                    Id2 = 0,
                    CreditMoeinGuid = CreditA2reMoeinGuid,
                    CreditTafsilGuid = CreditA2reTafsilGuid,
                    SanadDesc = Description,
                    RDesc = "",
                    DateMoaser = Date,
                    DetailGuid = Guid,
                    Guid = Guid.NewGuid(),
                    DecimalGuid = null,
                    DecimalPrice = 0,
                    DecimalQt = 0,
                    DepotGuid = null,
                    Modified = DateTime.Now,

                    Price = 0,
                    ProductGuid = null,
                    Qt = 0,
                    Qt2 = 0,
                    RBazaryab = 0,
                    RDiscount = 0,
                    Serial = Number,
                    Status = true,
                    VahedGuid = null,
                });
                return list;
            }
            catch (Exception ar)
            {
                Log.Error(ar, "");
                throw;
            }

        }

        /// <summary>
        /// Repairs every stored cheque: a cheque whose debit tafsil is not one of the Sandogh
        /// records is moved to the first one and resaved with its master, and then all of its
        /// operations have their flags and tafsil fields normalised and saved.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var listCheque = await GetAllAsync(contextGuid, new ReceptionChequeFilter(), token);
                if (listCheque == null || !listCheque.Any())
                {
                    return res;
                }

                // With no Sandogh records there is no target to repair towards, so nothing is
                // changed.
                var listSandouq = await SandoghBusiness.GetAllAsync(contextGuid, EnSystem.UnknownOrAll, "", true, "", token);
                if (listSandouq == null || !listSandouq.Any())
                {
                    return res;
                }

                // The first record returned is the default target for every repair below.
                var sandouqGuid = listSandouq.FirstOrDefault().Guid;

                foreach (var item in listCheque)
                {
                    if (item == null) continue;

                    // Each report row is reloaded as a full cheque, so the save below writes the
                    // complete entity.
                    var receptionCheque = await GetAsync(contextGuid, item.Guid, token);
                    if (receptionCheque == null) continue;

                    // A null debit tafsil never counts as a Sandogh tafsil, so it is always
                    // repaired.
                    var isSandouqTafsil = receptionCheque.DebitTafsilGuid.HasValue &&
                                          listSandouq.Select(q => q.Guid).Contains(receptionCheque.DebitTafsilGuid.Value);

                    if (!isSandouqTafsil)
                    {
                        receptionCheque.DebitTafsilGuid = sandouqGuid;
                        // Saving under EnSystem.Reception skips sanad generation and the saved
                        // event in SaveAsync.
                        res.AddReturnedValue(await receptionCheque.SaveAsync(EnSystem.Reception, 10, token), ReturnedState.True);

                        // A cheque with no master, or whose master cannot be loaded, still has its
                        // operations repaired below.
                        var reception = receptionCheque.MasterGuid.GetValueOrDefault() == Guid.Empty ? null
                            : await ReceptionBusiness.GetAsync(contextGuid, receptionCheque.MasterGuid.Value, EnSystem.UnknownOrAll, token: token);
                        if (reception != null)
                            res.AddReturnedValue(await reception.SaveAsync(EnSystem.UnknownOrAll, true, token: token), ReturnedState.True);
                    }

                    // Operations are repaired for every cheque, whether or not its own tafsil was
                    // changed above.
                    var listOperation = await ChequeMOperationBusiness.GetAllAsync(contextGuid, new ChequeMOperationFilter { ChequeGuid = item.Guid }, token);
                    if (listOperation == null || !listOperation.Any()) continue;

                    foreach (var operation in listOperation)
                    {
                        // Every operation whose new state is not Hozouri is marked as affecting
                        // the debit tafsil, the credit tafsil and the sanad.
                        if (operation.NewState != ENUMCheck.Hozouri)
                        {
                            operation.IsDebitTafsilAffective = true;
                            operation.IsCreditTafsilAffective = true;
                            operation.IsSanadAffective = true;
                        }

                        // An empty or CLSTafsil29766 credit tafsil is replaced; this runs before
                        // the debit fix below, so a return-payment confirmation copies the debit
                        // tafsil as it stood before that fix.
                        if (operation.CreditTafsilGuid.GetValueOrDefault() == Guid.Empty ||
                            operation.CreditTafsilGuid == ParentDefaults.TafsilCoding.CLSTafsil29766)
                        {
                            if (operation.NewState == ENUMCheck.A_Return_Confirmation_Of_Payment)
                            {
                                operation.CreditTafsilGuid = operation.DebitTafsilGuid!.Value;
                            }
                            else
                            {
                                operation.CreditTafsilGuid = sandouqGuid;
                            }
                        }

                        // The same empty-or-default rule for the debit tafsil, which is always
                        // replaced by the first Sandogh record.
                        if (operation.DebitTafsilGuid.GetValueOrDefault() == Guid.Empty ||
                            operation.DebitTafsilGuid == ParentDefaults.TafsilCoding.CLSTafsil29766)
                        {
                            operation.DebitTafsilGuid = sandouqGuid;
                        }

                        // Runs last, so for an operation leaving WaitingForPayment it overrides
                        // the earlier credit choice whenever that choice is not a Sandogh record.
                        if (operation.OldState.GetValueOrDefault() == ENUMCheck.WaitingForPayment &&
                            !listSandouq.Select(q => q.Guid).Contains(operation.CreditTafsilGuid.GetValueOrDefault()))
                        {
                            operation.CreditTafsilGuid = sandouqGuid;
                        }

                        // Each operation is saved separately and its result added to res; an
                        // exception anywhere ends the whole loop and is recorded in res.
                        res.AddReturnedValue(await operation.SaveAsync(EnSystem.UnknownOrAll, false, token, true, 10, ""), ReturnedState.True);
                    }
                }

            }
            catch (Exception ar)
            {
                Log.Error(ar, "");
                res.AddReturnedValue(ar, "");
            }

            return res;
        }



        /// <summary>
        /// Removes opening-period sanads that no longer contain any row pointing to their cheque,
        /// going over Aval2re cheques that are not IsEnteghali.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid, EnSystem system, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {

                var listCheque = await GetAllAsync(contextGuid, new ReceptionChequeFilter(), token);
                if (listCheque == null || !listCheque.Any())
                {
                    return res;
                }

                // Only opening-period cheques that are not IsEnteghali can own a sanad built by
                // SaveAsync, so the others are left out.
                listCheque = listCheque?.Where(q => q.Aval2re && !q.IsEnteghali);
                if (listCheque == null || !listCheque.Any()) return res;

                foreach (var item in listCheque!)
                {
                    // A null SanadNo compares as false, so cheques without a sanad number are
                    // skipped.
                    if (item!.SanadNo > 0)
                    {
                        var sanad = await SanadBusiness.GetAsync(contextGuid, item.SanadNo!.Value, token);
                        // A sanad is removed only when it has rows and none of them has AsGuid
                        // equal to the cheque; an empty or missing row list leaves it alone.
                        if (sanad != null &&
                            sanad.ListSanad_Det != null &&
                            sanad.ListSanad_Det.Any() &&
                            !sanad.ListSanad_Det.Any(q => q.AsGuid == item.Guid))
                        {
                            //حذف شده 
                            res.AddReturnedValue(await sanad.RemoveAsync(system, 1, "", token, new[] { new Tuple<Document, Guid>(Document.ReceptionCheck, sanad.Guid) }), ReturnedState.True);
                            continue;
                        }
                    }
                }

            }
            catch (Exception ar)
            {
                Log.Error(ar, "");
                res!.AddReturnedValue(ar, "");
            }

            return res;
        }

        /// <summary>
        /// Looks up a cheque by its Number, optionally narrowed to one status; it returns null when
        /// the repository finds none.
        /// </summary>
        public static async Task<ReceptionCheckBusiness?> GetAsync(string contextGuid, string number, CancellationToken token, ENUMCheck? status = null, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.IReceptionCheckRepository.GetAsync(number, token, status, tranName);
        }




        /// <summary>
        /// Completes synchronously with AndroidPrintText; the system, token and tranName arguments
        /// are ignored.
        /// </summary>
        public override Task<string?> GetShortDescriptionAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            return Task.FromResult((string?)AndroidPrintText);
        }


        /// <summary>
        /// Returns a new list of the four placeholder tokens for cheque SMS templates on each call,
        /// each created with the flag true, so callers may change their copy.
        /// </summary>
        public static List<SmsTemplateRecord> GetSmsTemplateList()
        {
            var map = new List<SmsTemplateRecord>(){
                new SmsTemplateRecord("[پردازنده]", true),
                new SmsTemplateRecord("[شماره چک]", true),
                new SmsTemplateRecord("[تاریخ چک]", true),
                new SmsTemplateRecord("[مبلغ چک]", true) };

            return map;
        }
    }
}
