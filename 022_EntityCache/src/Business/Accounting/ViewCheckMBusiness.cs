/*
 * Represents a received cheque kept in a per-context cache (ClsCache) and moves it between the
 * local accounting database and a server. SaveAsync writes the cheque row and replaces its
 * operations inside one transaction, and a static database semaphore serializes the writes.
 * ResendNotSentAsync finds unsent cheques, attaches their operations and runs Send2ServerAsync on
 * them in parallel. Send2ServerAsync maps a cheque to a web packet, sends it, waits for the reply
 * and records that reply through SetSaveResultAsync. Payer data loads in the background whenever
 * PardazandeTafsilGuid is set. Each lookup goes through the ContextGuid given at construction, and
 * a write with no tranName opens its own transaction and settles it in finally with
 * ClsCache.TransactionDestiny, based on whether errors were collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using EntityCache.Business.Core;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Utilities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using PacketParser.TransferLayer.Waiters.Accounting;
using Serilog;
using SemaphoreUtil = PacketParser.SemaphoreUtil;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// Business object for one received cheque. It is also the deliverable entity, whose delivery
    /// fields record the server's answer to a send.
    /// </summary>
    public class ViewCheckMBusiness : BaseBusiness<ViewCheckMBusiness>, IViewCheckM, PacketParser.Entities.Interfaces.IDeliverableEntity
    {
        #region PrivateVariable
        /// <summary>
        /// Per-instance gate with one slot, so one object runs only one Send2ServerAsync at a time.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Static and shared by all instances. SaveAsync, SetSaveResultAsync and
        /// ForceUpdateChecqueStatusAsync take it, so no two of these database writes overlap across
        /// the whole process.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Static gate for GetSummaryAsync. It starts with one free slot and allows a maximum count
        /// of 10, so summary queries run one at a time unless extra releases raise the count.
        /// </summary>
        private static SemaphoreSlim _connectionPoolSemaphore = new SemaphoreSlim(1, 10);
        /// <summary>
        /// Replaced on each Send2ServerAsync call. Cancelling the old source stops a send that is
        /// still running on this same object.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// Token of the current background payer load. Each new PardazandeTafsilGuid assignment
        /// cancels it and replaces it.
        /// </summary>
        private CancellationTokenSource _pardazandeToken = new CancellationTokenSource();
        /// <summary>
        /// Payer record, filled in the background by LoadPardazandehAsync. It stays null until that
        /// finishes and is cleared when the payer guid changes.
        /// </summary>
        private TafsilBusiness Pardazande;
        private Guid _pardazandeGuid;
        #endregion
    /// <summary>
    /// The context guid selects the ClsCache entry that every repository, database manager and send
    /// call on this object uses.
    /// </summary>
    public ViewCheckMBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Saves the items one after another, each through its own SaveAsync with the same system,
        /// send flag, retry count and transaction name, and merges every result into one. A null or
        /// empty list returns an informational result, not an error. An exception ends the loop, so
        /// the items after it are not saved. The line variable records how far the method got for
        /// the log entry.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, List<ViewCheckMBusiness> lst,EnSystem system ,bool sendToServer, short tryCount = 10, string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            var line = 0;
            try
            {
                line = 1;
                if (lst == null || !lst.Any())
                {
                    line = 2;
                    return ret.AddInformation("List is null or empty!");
                }

                line = 3;
                foreach (var item in lst)
                {
                    line = 4;
                    ret.AddReturnedValue(await item.SaveAsync(system,sendToServer, token, true, tryCount, tranName));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, $"#Line_{line}");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        public override string ContextGuid { get; set; }

        public List<ChequeMOperationBusiness> OperationList { get; set; }

        /// <summary>
        /// Chooses the image by IsEnteghali alone: ChequeAvalDore when it is set, ChequeDuringDore
        /// otherwise.
        /// </summary>
        public byte[] StatusImage
        {
            get
            {
                if (IsEnteghali)
                    return ImageResourceManager.ChequeAvalDore;
                return ImageResourceManager.ChequeDuringDore;
            }
        }

        public string Sayadi_Name { get; set; }

        public string Sayadi_Identity { get; set; }

        public string Sayadi_NationalCode { get; set; }

        public Guid Guid { get; set; }

        public string BankName { get; set; }

        public decimal Price { get; set; }

        public ENUMCheck Status { get; set; }

        /// <summary>
        /// Display text of the Status enum value, as produced by GetDisplay.
        /// </summary>
        public string STName => PacketParser.Utilities.GetDisplay(Status);

        /// <summary>
        /// Shamsi text of DateSanadM, so it is affected by the fallback to the current time
        /// described below.
        /// </summary>
        public string DateSanad => Calendar.MiladiToShamsi(DateSanadM);
        private DateTime _dateSanadM;
        /// <summary>
        /// An unset or implausible voucher date never reaches callers as such: any year more than
        /// 50 away from the current year reads back as the current time. For example,
        /// default(DateTime) has year 1 and so returns DateTime.Now. The stored field itself is
        /// left unchanged.
        /// </summary>
        public DateTime DateSanadM
        {
            get 
            {
                if (_dateSanadM.Year < DateTime.Now.Year - 50 || _dateSanadM.Year > DateTime.Now.Year + 50)
                    return DateTime.Now;

                return _dateSanadM;
            }
            set => _dateSanadM = value;

        }

        /// <summary>
        /// Formatted with MiladiToCalture, while the other date strings here use MiladiToShamsi.
        /// </summary>
        public string DateCheck => Calendar.MiladiToCalture(DateCheckM);

        public DateTime DateCheckM { get; set; }

        public string DateBargashtORVosol => Calendar.MiladiToShamsi(DateBargashtORVosolM);

        public DateTime DateBargashtORVosolM { get; set; }

        public string DateToPlace { get; set; }

        public string Place { get; set; }

        public string Description { get; set; }

        public string Number { get; set; }

        public Guid GuidSanad { get; set; }
        /// <summary>Number of the voucher the cheque was recorded in.</summary>
        public int IDSanad { get; set; }

        public Guid PardakhtGuid { get; set; }

        public bool Personal { get; set; }

        public string HesabNum { get; set; }

        private string _name = "";
        /// <summary>
        /// Read lazily. While the stored name is empty, each read copies Pardazande's name, or ""
        /// if the payer has not loaded yet. Reads therefore return "" until the background load
        /// finishes. A non-empty value that was set stays until the payer guid changes.
        /// </summary>
        public string CustomerFullName
        {
            get
            {
                if (string.IsNullOrEmpty(_name))
                {
                    _name = Pardazande?.Name??"";
                }
                return  _name;
            }
            set=>_name = value;
        }

        public bool Aval2re { get; set; }

        public long PoshtNomreh { get; set; }

        public Guid VisitorGuid { get; set; }

        public DateTime Modified { get ; set ; }
        /// <summary>
        /// Explicit IHasStatus member. It is true only when Status is NaghlShodeAstPasAzVosol.
        /// </summary>
        bool IHasStatus.Status => Status == ENUMCheck.NaghlShodeAstPasAzVosol;

        public bool IsChecked { get; set; }
        public bool IsEnteghali { get; set; }
        public bool SayadiRegistered { get; set; }

        public DateTime? DateUtc { get; set; }

        /// <summary>
        /// Setting a different guid clears the cached name and payer. Setting Guid.Empty stops
        /// there, with no load. For any other value, even the same one again, the previous load's
        /// token is cancelled and a new one is made that cancels itself after 60,000 ms, and the
        /// payer is then loaded on a fire-and-forget task. Errors are only logged, so the setter
        /// never throws.
        /// </summary>
        public Guid PardazandeTafsilGuid
        {
            get => _pardazandeGuid;
            set
            {
                try
                {
                    if (_pardazandeGuid != value)
                    {
                        _name = "";
                        Pardazande = null;
                    }
                    _pardazandeGuid = value;
                    if(_pardazandeGuid == Guid.Empty) return;
                    _pardazandeToken.Cancel();
                    _pardazandeToken = new CancellationTokenSource(60 * 1000);
                    var token = _pardazandeToken.Token;
                    Task.Run(() => LoadPardazandehAsync(token));
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }
        }

        /// <summary>
        /// Reads the payer for the current PardazandeTafsilGuid and stores it in Pardazande. It
        /// does nothing when the context has no cache. It first waits a random delay of 0 to 99,999
        /// ms, which spreads out the loads of many cheques set at once.
        /// </summary>
        private async Task LoadPardazandehAsync(CancellationToken token)
        {
            try
            {
                var cash = ClsCache.GetCache(ContextGuid);
                if (cash == null) return;
                await Task.Delay(new Random().Next(100000));
                // After the delay, the load goes on only while this token is still the current
                // one. A newer PardazandeTafsilGuid assignment replaces and cancels this token.
                // That stops an older load from overwriting Pardazande after a newer one has been
                // requested.
                if (_pardazandeToken.Token != token || IsDisposed) return;
                var result = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, PardazandeTafsilGuid, "");
                Pardazande = result;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Resolves the ledger (moein) guid from payer to tafsil group to the group's moein guid.
        /// The group is read for the given system, while the payer itself is always read under
        /// EnSystem.Acc.
        /// </summary>
        public async Task<Guid> GetPardazandeMoeinGuid(EnSystem system, CancellationToken token = default,
            string tranName = "")
        {
            try
            {
                // When the payer has not loaded yet it is read here. This returns Guid.Empty when
                // the payer is not found, has no group or the lookup fails.
                var pardazande = Pardazande ?? await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, PardazandeTafsilGuid, token, tranName);
                if (pardazande == null) return Guid.Empty;
                TafsilGroupBusiness tafsilGroup = await pardazande.GetTafsilGroupAsync(system, token, tranName);
                if (tafsilGroup != null)
                {
                    Guid moeinGuid = await tafsilGroup.GetMoeinGuidAsync(token, tranName);
                    return moeinGuid; 
                         
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            return Guid.Empty;
        }

        private ReceptionBusiness _reception;
        /// <summary>
        /// Result is cached once non-null. A null result, from an empty GuidSanad or a failed
        /// lookup, is looked up again on the next call. The reception check is found by GuidSanad,
        /// and its MasterGuid (Guid.Empty if null) then names the reception.
        /// </summary>
        public async Task<ReceptionBusiness> GetReceptionAsync(EnSystem system, CancellationToken token = default)
        {
            try
            {
                if(_reception != null) return _reception;
                if (GuidSanad == Guid.Empty) return null;
                var rc = await ReceptionCheckBusiness.GetAsync(ContextGuid, GuidSanad, token, "");
                _reception = rc != null ? await ReceptionBusiness.GetAsync(ContextGuid,rc.MasterGuid??Guid.Empty,system,null,token:token) : null;
                return _reception;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                return null;
            }
        }
        private PardakhtBusiness _Pardakht;
        /// <summary>
        /// Caches the payment read by PardakhtGuid. A null result or an exception leaves the field
        /// null, so a later call queries again.
        /// </summary>
        public async Task<PardakhtBusiness> GetPardakhtAsync(CancellationToken token = default)
        {
            try
            {
                if (_Pardakht == null)
                {
                    _Pardakht = await PardakhtBusiness.GetAsync(ContextGuid, PardakhtGuid, true, token);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

            return _Pardakht;
        }

        /// <summary>
        /// Server delivery state. ResendNotSentAsync skips cheques whose state is Delivered or
        /// Seen.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        /// <summary>
        /// The accounting database manager of this object's context cache.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;
        /// <summary>
        /// One-line Persian description built from the cheque number, the DateCheck text and the
        /// bank name.
        /// </summary>
        public string FullDescription => "چک دریافتی شماره " + Number + " - مورخه " + DateCheck + " - بانک " + BankName;
        /// <summary>
        /// With no tranName, a new guid names a transaction that this method opens and later
        /// settles itself. A given tranName means the caller owns the transaction, and this method
        /// only writes inside it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer,
            CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            bool transactionHasBeenCreated = false;
            short line = 0;

            try
            {
                // The shared database gate waits up to 60,000 ms. Its disposable's Token is
                // checked before any write.
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true,
                           "ViewCheckMBusiness/SaverangeAsync", 60000, token))
                {
                    line = 1;
                    if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                    line = 2;
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager
                            .BeginTransactionAsync(tranName));

                    // A failed BeginTransaction throws here, before transactionHasBeenCreated is
                    // set, so finally does not try to settle a transaction that never opened.
                    ret.throwExceptionIfError();
                    transactionHasBeenCreated = true;

                    line = 3;

                    line = 4;
                    if (ret.HasError) return ret;

                    line = 5;
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(ContextGuid).CacheRepository.IViewCheckMRepository.SaveAsync(this,
                            tryCount, token,
                            tranName));

                    line = 6;
                    if (ret.HasError) return ret;
                    // Existing operations for this cheque are deleted before OperationList is
                    // saved, so the saved set always matches the list exactly. An empty or null
                    // list leaves the cheque with no operations.
                    ret.AddReturnedValue(
                        await ChequeMOperationBusiness.RemoveByChequeGuidAsync(ContextGuid, Guid, tryCount, token,
                            tranName));
                    if (ret.HasError) return ret;
                    if (OperationList?.Any() == true)
                    {
                        foreach (var item in OperationList)
                        {
                            // An operation with no positive amount takes the cheque's amount. For
                            // example, with Price = 5,000,000 an operation priced 0 is saved at
                            // 5,000,000. When the cache's source is not Accounting and the system
                            // is Hesabdari, the bad incoming data is also logged as an error.
                            if (item.Price <= 0)
                            {
                                if (ClsCache.GetCache(item.ContextGuid).Source != ENSource.Accounting
                                    && system == EnSystem.Hesabdari)
                                {
                                    Log.Error("یک عملیات چک از طریق سیگنال آر گرفتم ولیکن مبلغ نداره این یک خطااست و شاید مربوط به داده نادرست مربوط به ورژن های قبلی باشد. ");
                                   
                                }

                                item.Price = Price;
                            }
                        }
                        ret.AddReturnedValue(await ChequeMOperationBusiness.SaveRangeAsync(OperationList,sendToServer, system, token, tranName));
                    }
                }
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Log.Error(e, $"The Error Line iS :{line}");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Uses non-short-circuit &, which gives the same result as && here. The
                // transaction commits or rolls back according to ret.HasError after all the steps
                // above.
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid,
                        tranName, ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Deletes the cheque rows with the given guids, using a fixed retry count of 3. With no
        /// tranName it opens its own transaction and settles it in finally.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(string contextGuid, List<Guid> eConnectionData,
            CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (autoTran)
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                if (ret.HasError) return ret;

                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository
                    .DeleteRangeAsync(eConnectionData, 3, token, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
                // Unlike the other writes, deletion rethrows exceptions to the caller after
                // logging them. The error is recorded first, so the finally block rolls back.
                throw;
            }
            finally
            {

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid,
                        tranName, ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Loads all cheques from the repository and filters them in memory. Status must match
        /// exactly, and date1 and date2 bound DateCheckM inclusively. Text.SplitString splits the
        /// search text into terms, and each non-empty term must match at least one of bank, price
        /// text, place, account number, number or customer name. For example, the search "Melli
        /// 1200" keeps only cheques that match "Melli" in some field and also match "1200" in some
        /// field. The customer name only matches once the payer has loaded. The method returns null
        /// if cancelled and rethrows errors after logging them.
        /// </summary>
        public static async Task<List<ViewCheckMBusiness>> GetAllAsync(string contextGuid, string search,
            CancellationToken token,
            ENUMCheck? status = null
            , DateTime? date1 = null, DateTime? date2 = null, string tranName = "")
        {
            try
            {
                var result = await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository
                    .GetAllAsync(token, tranName);
                if (status != null)
                {
                    result = result.Where(q => q.Status == status);
                }
                if (date1 != null)
                {
                    result = result.Where(q => q.DateCheckM >= date1);
                }
                if (date2 != null)
                {
                    result = result.Where(q => q.DateCheckM <= date2);
                }
                foreach (string item in Text.SplitString(search))
                {
                    if (string.IsNullOrEmpty(item)) continue;
                    result = result.Where(q =>
                        Text.StringComparisons(q.BankName, item) ||
                        Text.StringComparisons(q.Price.ToString(), item) ||
                        Text.StringComparisons(q.Place, item) ||
                        Text.StringComparisons(q.HesabNum, item) ||
                        Text.StringComparisons(q.Number, item) ||
                        !string.IsNullOrEmpty(q.CustomerFullName) && Text.StringComparisons(q.CustomerFullName, item));
                }
                return token.IsCancellationRequested ? null : result.ToList();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        /// <summary>
        /// The flag makes finally release the gate only when WaitAsync actually acquired it. The
        /// wait itself takes no token.
        /// </summary>
        public static async Task<IEnumerable<ChequeMSummaryViewModel>> GetSummaryAsync(string contextGuid,
            DateTime? date1 = null, DateTime? date2 = null, CancellationToken token = default, string tranName = "")
        {
            bool semaphoreHasBeenTaken = false;
            try
            {
                
                await _connectionPoolSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;

                return await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.GetSummaryAsync(date1, date2, token, tranName);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _connectionPoolSemaphore.Release();
            }
        }
        

        /// <summary>
        /// Reads one cheque by guid straight from the context repository.
        /// </summary>
        public static Task<ViewCheckMBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default,
            string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Overload that passes every filter, including payer and due-date range, to the repository
        /// rather than filtering in memory.
        /// </summary>
        public static Task<IEnumerable<ViewCheckMBusiness>> GetAllAsync(string contextGuid,
            ENUMCheck? status=null,Guid? pardazandeGuid=null,DateTime? sarresid1=null,DateTime? sarresid2=null, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.GetAllAsync(status, pardazandeGuid,sarresid1,sarresid2, token,
                tranName);
        }

        #region IHesabdariAPI

        /// <summary>
        /// Looks up the bank-vagozar guid recorded for this cheque's Guid.
        /// </summary>
        public  Task<Guid> GetBankVagozarGuidAsync(CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.IViewCheckMRepository.GetBankVagozarGuidAsync(Guid,
                token, tranName);
        }

        #endregion

        /// <summary>
        /// The view-cheque repository, exposed as the editable-delivery repository used for
        /// delivery bookkeeping.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.IViewCheckMRepository;
        }

        /// <summary>
        /// Records the server's save response through the repository under the shared database
        /// gate. With no tranName, finally settles the transaction whenever it made its own name,
        /// including when the gate or the begin step failed.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default,
            short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                using (await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true,
                           "ViewCheckM/SetSaveResultAsync", 60000, token))
                {
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager
                            .BeginTransactionAsync(tranName));
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IViewCheckMRepository
                        .SetSaveResult(item, token, tryCount, tranName));
                }
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid,
                        tranName, ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Instance wrapper around the static resend. It uses the contextGuid argument, not this
        /// object's ContextGuid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token = default,
            string tranName = "",short maxParalelTask=20)
        {
            return await ResendNotSentAsync(contextGuid, token, tranName, maxParalelTask);
        }

        /// <summary>
        /// Only a cache whose source is Accounting resends. Otherwise, or with no cache, it returns
        /// an empty result. The working token is linked to both the caller's token and the cache's
        /// buffer token, so either one stops the loop. The progress object, when present, shares
        /// ret as its FinalStatus and so sees results as they are added.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentAsync(string contextGuid, CancellationToken inputToken = default,
    string tranName = "",short maxParalelTask = 20)
        {
            var ret = new ReturnedSaveFuncInfo();

            using (var monitor = new JaegerMonitor())
            {
                var line = 0;
                try
                {
                    line = 500;
                    var cache = ClsCache.GetCache(contextGuid);
                    var showProgress = cache?.SendData2ServerInstance?.ViewChequeM;
                    if (showProgress != null)
                    {
                        showProgress.ShortMessage = "در حال ارسال عملیات چک های اشخاص";
                        showProgress.Status = SyncStatus.Sending;
                        showProgress.FinalStatus = ret;
                        showProgress.Group = SyncPart.ChequeReciepts;
                    }
                    if (cache == null || cache.Source != ENSource.Accounting) return ret;
                    if (inputToken.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    if (cache == null || cache.BufferCancellationToken.IsCancellationRequested)
                        return ret.AddError(EnSystem.Hesabdari, "کش آنلاین نیست!!!!");
                    var token = CancellationTokenSource.CreateLinkedTokenSource(inputToken, cache.BufferCancellationToken).Token;
                    line = 501;
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    line = 502;
                    if (cache.CacheRepository.IViewCheckMRepository == null)
                        throw new NullReferenceException("cache.CacheRepository.IViewCheckM is null");
                    // The repository returns the guids of cheques not yet sent. A null list is
                    // treated as empty, and an empty list ends the method with an informational
                    // count of 0.
                    var lst = await cache.CacheRepository.IViewCheckMRepository.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                    if (showProgress!=null) showProgress.TotalCount = lst?.Count ?? 0;
                    line = 6;
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                    if (lst?.Any() != true)
                        return ret.AddInformation(
                            $"چک های اشخاص سینک هستند تعداد چک اشخاص سینک شده:{lst?.Count ?? 0}");

                    line = 7;
                    if (token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                    var task = new List<Task<ReturnedSaveFuncInfo>>();
                    var count = 0;
                    if (lst?.Any() == true)
                    {
                        foreach (var item in lst)
                        {
                            if (token.IsCancellationRequested)
                            {
                                ret.AddErrorTokenIsCancelled();
                                break;
      
                            }
                            // Each cheque is read again by guid, and Delivered or Seen ones are
                            // skipped with an informational note, not sent again.
                            var obj = await GetAsync(contextGuid, item, token, tranName);
                            count++;
                            if (showProgress != null)
                            {
                                showProgress.ShortMessage = $"شماره: {obj?.Number} پردازنده: {obj?.CustomerFullName}";
                                showProgress.Count = count;
                            }
                            if (obj.ServerStatus is ServerStatusForClient.Delivered or ServerStatusForClient.Seen)
                            {
                                ret.AddInformation($"current status on database is delivered!\r\n" +
                                                   $"EntityType: ViewCheckM \r\n" +
                                                   $"EntityGuid:{obj?.Guid ?? Guid.Empty}"
                                );
                                continue;
                            }
                            // Operations are attached only when some exist, so the sent packet
                            // carries the cheque's current operation set.
                            var filter = new ChequeMOperationFilter()
                            {
                                ChequeGuid = obj.Guid
                            };
                            var operationList = await ChequeMOperationBusiness.GetAllAsync(contextGuid, filter, token,
                                tranName);
                            if (operationList != null && operationList.Any())
                                obj.OperationList = operationList?.ToList();
                            if (token.IsCancellationRequested)
                            {
                                ret.AddErrorTokenIsCancelled();
                                break;
                            }
                            // Sends run on the thread pool. When the number started reaches
                            // maxParalelTask, the loop waits for whichever finishes first and
                            // removes it, so at most that many are in flight. For example, with 25
                            // cheques and a limit of 20, the 20th start waits for one to finish
                            // before the 21st begins. The rest are awaited together after the
                            // loop.
                            task.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.Hesabdari, Priority.First)));

                            if (task.Count >= maxParalelTask)
                            {
                                var retTask = await Task.WhenAny(task);
                                ret.AddReturnedValue(await retTask);
                                task.Remove(retTask);
                            }
                        }
                    }

                    ret.AddReturnedValue(await Task.WhenAll(task));
                    return ret;
                }
                catch (OperationCanceledException e)
                {
                    ret.AddReturnedValue(e);
                }
                catch (Exception e)
                {
                    Log.Error(e, $"Line:{line}");
                    ret.AddReturnedValue(e);
                }
                finally
                {
                    // Progress ends as Error or Success by ret.HasError. It is set after any
                    // return above, including the early informational and cancellation returns.
                    var cache = ClsCache.GetCache(contextGuid);
                    var showProgress = cache?.SendData2ServerInstance?.ViewChequeM;
                    if (showProgress != null)
                    {
                        if (ret.HasError)
                        {
                            showProgress.ShortMessage = "با شکست مواجه شد";
                            showProgress.Status = SyncStatus.Error;
                        }
                        else
                        {
                            showProgress.ShortMessage = "با موفقیت انجام شد.";
                            showProgress.Status = SyncStatus.Success;
                        }
                       
                    }
                }

                return ret;
            }
        }

        /// <summary>
        /// Starting a send cancels any send already running on this object and replaces its inner
        /// token. The guard receives both the caller's token and that inner token, so the newer
        /// send wins.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system,
            Priority priority = Priority.First)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    _sendToken?.Cancel();
                    _sendToken = new CancellationTokenSource();
                    var tokenInner = _sendToken.Token;

                    using (var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true,
                               "ViewCheckM/Send2ServerAsync", 60000, token, tokenInner))
                    {
                        if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                        
                        var lst = new List<WebViewCheckM>();
                        // Only this cheque is mapped into the list. GenerateSaveRequest then turns
                        // it into the packets to send.
                        lst.Add(await ViewChechMMapper.Instance.MapAsync(ContextGuid, this, new WebViewCheckM(),
                            "", token));
                        var packetList = WebViewCheckM.GenerateSaveRequest(lst);
                        if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                        // The waiter is created before SendData, so it is already waiting for this
                        // cheque's Guid when the reply comes back.
                        using (var waiter = new ViewCheckMWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid,
                                   dis.Token))
                        {
                            ClsCache.GetCache(ContextGuid).SendData(packetList, priority);
                            var t1 = await waiter.WaitForSaveResponse("ViewCheckMBusinessWaiter");
                            ret.AddReturnedValue(t1);
                            // The server's save result is written locally only when the reply
                            // carried no error and a value.
                            if (!ret.HasError)
                            {
                                if (t1?.value != null)
                                    ret.AddReturnedValue(await SetSaveResultAsync(t1.value, token));
                            }

                            // Collected errors are raised only when the caller has not cancelled.
                            // The catch below then logs them and adds them to the result rather
                            // than letting them escape.
                            if(!token.IsCancellationRequested)
                                ret.throwExceptionIfError();

                        }
                    }
                }
                catch (OperationCanceledException e)
                {
                    ret.AddReturnedValue(e);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    ret.AddReturnedValue(e);
                }

                return ret;
            }
        }

        /// <summary>
        /// Passes the config to the repository's forced status update under the shared database
        /// gate. transactionHasBeenCreated is set even when beginning the transaction reported an
        /// error, so finally still settles it, with HasError true.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ForceUpdateChecqueStatusAsync(string contextGuid,
            ViewChequeMForceUpdateConfig config,
            CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool transactionHasBeenCreated = false;
            try
            {
                using (var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, true,
                           "ViewCheckMBusiness/ForceUpdateChecqueStatusAsync", 60000, token))
                {
                    if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager
                            .BeginTransactionAsync(tranName));

                    transactionHasBeenCreated = true;
                    if (ret.HasError) return ret;
                    ret.AddReturnedValue(
                        await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(config,
                            token, tranName));
                }
            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
            }
            catch (Exception e)
            {
               Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran& transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid,
                        tranName, ret.HasError));
            }

            return ret;
        }
    }
}
