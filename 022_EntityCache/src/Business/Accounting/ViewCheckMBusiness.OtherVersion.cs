/*
 * Represents one received cheque and its persistence in a per-context cache, reached through
 * ClsCache.GetCache(ContextGuid). Static helpers save, delete, query and summarize cheques through
 * the cache repository. Writes run under one process-wide semaphore and inside a transaction:
 * either the caller passes one through tranName, or the method opens its own and settles it in
 * finally with TransactionDestiny. Client-to-server sync works like this: ResendNotSentAsync
 * collects unsent cheques and their operations and calls Send2ServerAsync for each one, which
 * sends a packet, waits for the reply and stores it with SetSaveResultAsync. Setting
 * PardazandeTafsilGuid starts a delayed background load of the payer, which CustomerFullName and
 * GetPardazandeMoeinGuid then read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Business.Basic;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.EventArgDatas;
using EntityCache.Core.Repository;
using EntityCache.Filters;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Utilities;
using Newtonsoft.Json.Linq;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Exceptions;
using PacketParser.Filters;
using PacketParser.Filters.Configs;
using PacketParser.Mapping.Accounting;
using PacketParser.Mapping.Basic;
using PacketParser.TransferLayer.Waiters.Accounting;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;

// ReSharper disable once CheckNamespace
// ReSharper disable MemberCanBePrivate.Global
// ReSharper disable RedundantIfElseBlock
#pragma warning disable 1591

namespace EntityCache.Business.Accounting
{
    public class ViewCheckMBusiness : BaseBusiness<ViewCheckMBusiness>, IViewCheckM, ISyncFromClient2Server<ViewCheckMBusiness>
    {
        /// <summary>
        /// Static, so it is shared by every instance and every context: SaveAsync,
        /// SetSaveResultAsync and ForceUpdateChecqueStatusAsync all run one at a time across the
        /// process.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Starts with one free slot, so GetSummaryAsync calls run one at a time even though the
        /// maximum count is ten.
        /// </summary>
        private static SemaphoreSlim _connectionPoolSemaphore = new SemaphoreSlim(1, 10);
        public string Sayadi_Name { get; set; }
        public string Sayadi_Identity { get; set; }
        public string Sayadi_NationalCode { get; set; }
        public Guid Guid { get; set; }
        public string BankName { get; set; }
        public decimal Price { get; set; }
        public ENUMCheck Status { get; set; }
        /// <summary>
        /// Display text of Status, taken from the enum's display attribute through GetDisplay.
        /// </summary>
        public string STName => Status.GetDisplay();

        /// <summary>
        /// Reads DateSanadM, so it also gets that property's fallback to the current time for
        /// out-of-range dates.
        /// </summary>
        public string DateSanad { get { return DateSanadM.MiladiToShamsi(); } }
        private DateTime _dateSanadM;
        public DateTime DateSanadM
        {
            get
            {
                // Years more than 50 away from the current year read back as DateTime.Now. For
                // example, an unset default(DateTime) has year 1, so it reads as the current time.
                // The stored field keeps its value.
                if (_dateSanadM.Year < DateTime.Now.Year - 50 || _dateSanadM.Year > DateTime.Now.Year + 50)
                    return DateTime.Now;
                return _dateSanadM;
            }
            set
            {
                _dateSanadM = value;
            }
        }

        /// <summary>
        /// DateCheckM is converted with MiladiToCalture, while DateSanad and DateBargashtORVosol
        /// use MiladiToShamsi.
        /// </summary>
        public string DateCheck => DateCheckM.MiladiToCalture();
        public DateTime DateCheckM { get; set; }
        public string DateBargashtORVosol => DateBargashtORVosolM.MiladiToShamsi();
        public DateTime DateBargashtORVosolM { get; set; }
        public string DateToPlace { get; set; }
        public string Place { get; set; }
        public string Description { get; set; }
        public string Number { get; set; }
        public Guid GuidSanad { get; set; }
        private ReceptionBusiness _reception;
        public Guid PardakhtGuid { get; set; }
        private PardakhtBusiness _Pardakht;
        public bool Personal { get; set; }
        public string HesabNum { get; set; }

        private string _name = "";
        /// <summary>
        /// Filled lazily from the background-loaded payer. It returns empty until that load
        /// finishes, and an empty result is looked up again on every read. A value set explicitly
        /// is kept until PardazandeTafsilGuid changes, which clears it.
        /// </summary>
        public string CustomerFullName
        {
            get
            {
                if (string.IsNullOrEmpty(_name))
                {
                    _name = Pardazande?.Name ?? "";
                }
                return _name;
            }
            set { _name = value; }
        }

        public bool Aval2re { get; set; }
        public long PoshtNomreh { get; set; }
        public Guid VisitorGuid { get; set; }
        public DateTime Modified { get; set; }
        /// <summary>
        /// Explicit IHasStatus implementation: true only when Status is Pass, false for every other
        /// cheque state.
        /// </summary>
        bool IHasStatus.Status => Status == ENUMCheck.Pass;
        public bool IsChecked { get; set; }
        public bool IsEnteghali { get; set; }
        public bool SayadiRegistered { get; set; }
        public DateTime? DateUtc { get; set; }

        private Guid _pardazandeGuid;
        public Guid PardazandeTafsilGuid
        {
            get => _pardazandeGuid;
            set
            {
                try
                {
                    // Only a real change of guid drops the cached name and payer. Reassigning the
                    // same guid keeps them but still restarts the background load below.
                    if (_pardazandeGuid != value)
                    {
                        _name = "";
                        Pardazande = null;
                    }
                    _pardazandeGuid = value;
                    // An empty guid clears the payer and starts no load. Any load already running
                    // keeps its token and can still set Pardazande later.
                    if (_pardazandeGuid == Guid.Empty)
                        return;
                    // Cancels the load started by the previous assignment, so only the newest guid
                    // can set Pardazande.
                    _pardazandeToken.Cancel();
                    _pardazandeToken = new CancellationTokenSource();
                    var token = _pardazandeToken.Token;
                    // Runs as fire-and-forget on the thread pool, so the setter returns at once.
                    // Exceptions are logged inside LoadPardazandehAsync.
                    Task.Run(() => LoadPardazandehAsync(token));
                }
                catch (Exception e)
                {
                    Log.Error(e,"");
                }
            }
        }

        /// <summary>
        /// Follows the chain payer, then its tafsil group, then that group's moein guid. Returns
        /// Guid.Empty when the payer or group is missing, or when any step throws (the exception is
        /// logged).
        /// </summary>
        public async Task<Guid> GetPardazandeMoeinGuid(CancellationToken token = default,
                                                       string tranName = "")
        {
            try
            {
                // Pardazande is null until the background load completes, so the payer is then
                // read directly.
                var pardazande = Pardazande ?? await TafsilBusiness.GetAsync(ContextGuid, EnSystem.NotSet, PardazandeTafsilGuid, tranName);
                if (pardazande == null)
                    return Guid.Empty;
                var tafsilGroupBusiness = await pardazande.GetTafsilGroupAsync(token,tranName);
                if (tafsilGroupBusiness != null)
                    return await tafsilGroupBusiness.GetMoeinGuidAsync(token,tranName);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }

            return Guid.Empty;
        }

        private CancellationTokenSource _pardazandeToken = new CancellationTokenSource();
        /// <summary>
        /// The token is checked only after the delay, not passed into Task.Delay, so a superseded
        /// load still waits out its delay before exiting quietly. IsDisposed stops a load for an
        /// object that has been disposed meanwhile.
        /// </summary>
        private async Task LoadPardazandehAsync(CancellationToken token)
        {
            try
            {
                // The random delay of up to 100 seconds spreads the lookups when many cheques are
                // loaded at once.
                await Task.Delay(new Random().Next(100000));
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                var result = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.NotSet, PardazandeTafsilGuid,"");
                Pardazande = result;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
        }
        /// <summary>
        /// Cached payer. It is set only by LoadPardazandehAsync, cleared when PardazandeTafsilGuid
        /// changes, and read by CustomerFullName and GetPardazandeMoeinGuid.
        /// </summary>
        private TafsilBusiness Pardazande;
        // ReSharper disable once RedundantIfElseBlock
        public async Task<ReceptionBusiness> GetReceptionAsync(EnSystem system, CancellationToken token = default)
        {
            try
            {
                if (_reception != null)
                    return _reception;
                if (GuidSanad == Guid.Empty)
                    return null;
                var receptionCheck = await ReceptionCheckBusiness.GetAsync(ContextGuid, GuidSanad, token);
                return _reception = receptionCheck != null ? await ReceptionBusiness.GetAsync(ContextGuid, receptionCheck.MasterGuid ?? Guid.Empty, system, null, true, token) : null;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                return null;
            }
        }
        /// <summary>
        /// Caches the payment loaded for PardakhtGuid. A null result or an exception leaves the
        /// cache empty, so the next call retries. Errors are logged, and the current cached value,
        /// possibly null, is returned.
        /// </summary>
        public async Task<PardakhtBusiness> GetPardakhtAsync(CancellationToken token = default)
        {
            try
            {
                if (_Pardakht == null)
                {
                    _Pardakht = await PardakhtBusiness.GetAsync(ContextGuid, PardakhtGuid,true, token);
                }
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }

            return _Pardakht;
        }

        public ServerStatusForClient ServerStatus { get; set; }
        
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        /// <summary>
        /// Each context has its own accounting database manager, taken from that context's cache.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;
        /// <summary>
        /// Persian summary line: received cheque number, then the check date as formatted by
        /// DateCheck, then the bank name.
        /// </summary>
        public string FullDescription => $@"چک دریافتی شماره {Number} - مورخه {DateCheck} - بانک {BankName}";
        public override string ContextGuid { get; set; }

        public byte[] StatusImage
        {
            get
            {
                // Chooses one image for cheques flagged IsEnteghali and another for all the rest.
                if (IsEnteghali)
                    return ImageResourceManager.ChequeAvalDore;
                return ImageResourceManager.ChequeDuringDore;
            }
        }

        /// <summary>
        /// Per instance, so sends of the same cheque run one at a time while different cheques can
        /// send in parallel.
        /// </summary>
        private readonly SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on every Send2ServerAsync call. Cancelling the old source makes a newer send of
        /// this cheque supersede one still waiting.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        public ViewCheckMBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// Saves items one after another. Each item opens its own transaction unless tranName is
        /// given, and every item's result is merged into ret. Errors returned by an item do not
        /// stop the loop, but an exception escaping a save stops the remaining items and is logged
        /// with the last line marker.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(CancellationToken token, List<ViewCheckMBusiness> lst, EnSystem system, bool sendToServer, short tryCount = 10, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            var line = 0;
            try
            {
                line = 1;
                // `!= true` covers both a null list (null?.Any() is null) and an empty one.
                if (lst?.Any() != true)
                    return ret.AddInformation("List is null or empty!");
                line = 3;
                foreach (var item in lst)
                {
                    line = 4;
                    ret.AddReturnedValue(await item.SaveAsync(system, sendToServer, token, tryCount: tryCount, tranName: tranName));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, $"#Line_{line}");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.IViewCheckMRepository;
        }

        public List<Cheque.ChequeMOperationBusiness> OperationList { get; set; }
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, CancellationToken token = default,
            bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            short line = 0;
            try
            {
                // Waits on the static semaphore so this save does not interleave with other writes
                // in the process. The guard's token is checked next, so a cancelled wait returns
                // an error instead of saving.
                using (var dis = await _databaseSemaphore.GaurdAsync(true, "ViewCheckMBusiness/SaverangeAsync", 60000, new CancellationToken[]{ token }))
                {
                    line = 1;
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    line = 2;
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // transactionHasBeenCreated is set only after this check passes. If beginning
                    // the transaction failed, finally does not try to settle it.
                    ret.throwExceptionIfError();
                    transactionHasBeenCreated= true;
                    line = 3;
                    line = 4;
                    if (ret.HasError)
                        return ret;
                    line = 5;
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IViewCheckMRepository.SaveAsync(this, tryCount, token, tranName: tranName));
                    line = 6;
                    if (ret.HasError)
                        return ret;
                    // Operations are replaced, not merged. All existing rows for this cheque's
                    // Guid are deleted, then OperationList is saved. A null or empty OperationList
                    // therefore leaves the cheque with no operations.
                    ret.AddReturnedValue(await ChequeMOperationBusiness.RemoveByChequeGuidAsync(ContextGuid,Guid, tryCount, token, tranName: tranName));
                    if (ret.HasError)
                        return ret;
                    if (OperationList?.Any() == true)
                        ret.AddReturnedValue(await ChequeMOperationBusiness.SaveRangeAsync(OperationList, sendToServer, system, token, tranName: tranName));
                }
            }
            catch (OperationCanceledException oc)
            {
                ret.AddReturnedValue(oc);
            }
            catch (Exception e)
            {
                Log.Error(e, $"The Error Line iS :{line}");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Both flags must hold, so a transaction supplied by the caller is never committed
                // or rolled back here. ret.HasError decides between the two outcomes for a
                // transaction this method opened.
                if (autoTran&transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Deletes the given cheque guids in one repository call with three tries. Unlike the save
        /// paths, it does not take the static semaphore.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(string contextGuid, List<Guid> eConnectionData, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                if (ret.HasError)
                    return ret;

                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.DeleteRangeAsync(eConnectionData,3,token,tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
                // Unlike the save methods, errors are rethrown. The error is recorded first, so
                // the finally block rolls the transaction back.
                throw;
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Loads every cheque from the repository, then narrows the sequence in memory. Filters are
        /// composed lazily and run only at ToList. Cancellation after filtering returns null rather
        /// than throwing, and other errors are logged and rethrown.
        /// </summary>
        public static async Task<List<ViewCheckMBusiness>> GetAllAsync(string contextGuid, string search, CancellationToken token, ENUMCheck? status = null,
            DateTime? date1 = null,
            DateTime? date2 = null,
            string tranName = "")
        {
            try
            {
                var list = await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.GetAllAsync(token,tranName);

                if (status != null)
                    list = list.Where(q => q.Status == status);
                // Both date bounds are inclusive and compare full DateTime values. With date1 and
                // date2 both set to the same midnight, only cheques dated exactly at that instant
                // remain.
                if (date1 != null)
                    list = list.Where(q => q.DateCheckM >= date1);
                if (date2 != null)
                    list = list.Where(q => q.DateCheckM <= date2);
                // The search text is split into words on the listed separators, including Persian
                // punctuation. Empty pieces are skipped.
                foreach (var item in search.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                {
                    if (string.IsNullOrEmpty(item))
                        continue;
                    // Every word must match at least one field, so the words combine with AND and
                    // the fields with OR. For "abc 500", a cheque stays only if some field matches
                    // "abc" and some field (the price text, for example) matches "500". Reading
                    // CustomerFullName here can start from an empty name while the payer is still
                    // loading, so such cheques match only on their other fields.
                    list = list.Where(q =>
                        q.BankName.StringComparisons(item, StringComparison.OrdinalIgnoreCase)
                        || q.Price.ToString().StringComparisons(item, StringComparison.OrdinalIgnoreCase)
                        || q.Place.StringComparisons(item, StringComparison.OrdinalIgnoreCase)
                        || q.HesabNum.StringComparisons(item, StringComparison.OrdinalIgnoreCase)
                        || q.Number.StringComparisons(item, StringComparison.OrdinalIgnoreCase)
                        || !string.IsNullOrEmpty(q.CustomerFullName) && q.CustomerFullName.StringComparisons(item, StringComparison.OrdinalIgnoreCase)
                    );
                }

                if (token.IsCancellationRequested)
                    return null;
                return list.ToList();
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }

        /// <summary>
        /// The flag ensures Release runs only after WaitAsync has succeeded. WaitAsync is not given
        /// the token, so a caller can wait for the slot without being able to cancel.
        /// </summary>
        public static async Task<IEnumerable<ChequeMSummaryViewModel>> GetSummaryAsync(string contextGuid, DateTime? date1 = null, DateTime? date2 = null, CancellationToken token = default, string tranName = "")
        {
            var semaphoreHasBeenTaken = false;
            try
            {
                await _connectionPoolSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;
                return await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.GetSummaryAsync(date1, date2, token, tranName)!;
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                    _connectionPoolSemaphore.Release();
            }
        }

        /// <summary>
        /// Unlike the search overload above, these lookups pass their arguments straight to the
        /// repository and do no filtering here.
        /// </summary>
        public static Task<ViewCheckMBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.GetAsync(guid,token,tranName);
        }

        public static Task<IEnumerable<ViewCheckMBusiness>> GetAllAsync(string contextGuid, ENUMCheck? status = null, Guid? pardazandeGuid = null, DateTime? sarresid1 = null, DateTime? sarresid2 = null, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.GetAllAsync(status, pardazandeGuid, sarresid1, sarresid2, token, tranName)!;
        }

        public Task<Guid> GetBankVagozarGuidAsync(CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.IViewCheckMRepository.GetBankVagozarGuidAsync(Guid, token, tranName);
        }

        /// <summary>
        /// Stores the server's save response for this cheque through the repository, under the same
        /// static semaphore and either the caller's transaction or one it opens and settles itself.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token=default, short tryCount=10, string tranName="")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                using (await _databaseSemaphore.GaurdAsync(true, "ViewCheckM/SetSaveResultAsync", 60000, new CancellationToken[]{ token }))
                {
                    if (autoTran)
                        ret.AddReturnedValue(
                            await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.IViewCheckMRepository.SetSaveResult(item,token, tryCount:tryCount, tranName: tranName));
                }
            }
            catch (OperationCanceledException oc)
            {
                ret.AddReturnedValue(oc);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Instance entry point that forwards to the static ResendNotSentAsync with the same
        /// arguments.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token = default, string tranName = "", short maxParalelTask = 20)
        {
            return await ResendNotSentAsync(contextGuid, token, tranName, maxParalelTask);
        }

        public static async Task<ReturnedSaveFuncInfo> ResendNotSentAsync(string contextGuid, CancellationToken inputToken = default, string tranName = "", short maxParalelTask = 20)
        {
            using var monitor = new JaegerMonitor();
            var line = 0;
            var ret = new ReturnedSaveFuncInfo();
            var cache = ClsCache.GetCache(contextGuid);
            // Progress object for the sync screen. It may be null, so every update below is
            // guarded.
            var sendData = cache?.SendData2ServerInstance?.ViewChequeM;
            try
            {
                try
                {
                    if (sendData != null)
                    {
                        sendData.ShortMessage = "در حال ارسال عملیات چک های اشخاص";
                        sendData.Status = SyncStatus.Syncing;
                        sendData.FinalStatus = ret;
                        sendData.Group = SyncPart.Accounting;
                    }
                    // Only a cache whose source is Client sends data. In any other case the method
                    // returns an empty result, and finally still marks progress as successful.
                    if (cache == null || cache.Source != ENSource.Client)
                        return ret;
                    if (inputToken.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (cache?.BufferCancellationToken == null)
                        return ret.AddError(EnSystem.Accounting, "کش آنلاین نیست!!!!");
                    // Links the caller's token with the cache's buffer token, so either one stops
                    // the resend.
                    var token = CancellationTokenSource.CreateLinkedTokenSource(inputToken, cache.BufferCancellationToken).Token;
                    line = 500;
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    line = 501;
                    if (cache.CacheRepository.IViewCheckMRepository == null)
                        throw new NullReferenceException("cache.CacheRepository.IViewCheckM is null");
                    line = 502;
                    // A null result from the repository becomes an empty list, which then returns
                    // the "already in sync" message with a count of zero.
                    var list = await cache.CacheRepository.IViewCheckMRepository.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                    if (sendData != null)
                        sendData.TotalCount = list?.Count ?? 0;
                    line = 6;
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (list == null || !list.Any())
                        return ret.AddInformation($"چک های اشخاص سینک هستند تعداد چک اشخاص سینک شده:{list?.Count ?? 0}");
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                    var counter = 0;
                    if (list?.Any() == true)
                    {
                        foreach (var guid in list)
                        {
                            counter++;
                            if (token.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled();
                            var obj = await GetAsync(contextGuid, guid, token, tranName);
                            if (sendData != null)
                            {
                                sendData.ShortMessage = $"شماره: {obj?.Number} پردازنده: {obj?.CustomerFullName}";
                                sendData.Count = counter;
                            }
                            // Skips cheques the server already holds as Delivered or Confirmed.
                            // The skip is recorded only as information, not as an error.
                            if (obj.ServerStatus == ServerStatusForClient.Delivered || obj.ServerStatus == ServerStatusForClient.Confirmed)
                            {
                                ret.AddInformation("current status on database is delivered!\r\nEntityType: ViewCheckM \r\n" + $"EntityGuid:{obj?.Guid ?? Guid.Empty}");
                                continue;
                            }
                            var filter = new ChequeMOperationFilter { ChequeGuid = obj.Guid };
                            var operations = await ChequeMOperationBusiness.GetAllAsync(contextGuid, filter, token, tranName);
                            // OperationList is set only when operations exist, so the cheque's own
                            // operations go out together with it in the send.
                            if (operations?.Any() == true)
                                obj.OperationList = operations?.ToList();
                            if (token.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled();
                            // Each send runs on the thread pool, and the loop goes on loading the
                            // next cheque while earlier sends are pending.
                            tasks.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.Accounting)));
                            // Throttles the number of sends in flight. With maxParalelTask 20,
                            // adding the 20th task makes the loop wait for any one send to finish,
                            // record its result and drop it from the list before loading the next
                            // cheque.
                            if (tasks.Count >= maxParalelTask)
                            {
                                var finished = await Task.WhenAny(tasks);
                                ret.AddReturnedValue(await finished);
                                tasks.Remove(finished);
                            }
                        }
                    }
                    // Waits for the sends still running and merges all their results into ret.
                    ret.AddReturnedValue(await Task.WhenAll(tasks));
                }
                catch (OperationCanceledException oc)
                {
                    ret.AddReturnedValue(oc);
                }
                catch (Exception e)
                {
                    Log.Error(e, $"Line:{line}");
                    ret.AddReturnedValue(e);
                }
            }
            finally
            {
                // Runs on every exit, including early returns, so the progress status always ends
                // as Failed or Success depending on ret.HasError.
                if (sendData != null)
                {
                    if (ret.HasError)
                    {
                        sendData.ShortMessage = "با شکست مواجه شد";
                        sendData.Status = SyncStatus.Failed;
                    }
                    else
                    {
                        sendData.ShortMessage = "با موفقیت انجام شد.";
                        sendData.Status = SyncStatus.Success;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Sends this cheque alone as a save request and waits for the server's reply for this
        /// Guid. If the reply carries a value, it is written back locally with SetSaveResultAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor(); 
            try
            {
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var tokenBuffer = _sendToken.Token;
                // Waits on the per-instance semaphore with both the caller's token and this send's
                // own token. A newer Send2ServerAsync on the same cheque cancels a send still
                // waiting here.
                using (var dis = await _sendToServerSemaphore.GaurdAsync(true, "ViewCheckM/Send2ServerAsync", 60000, new CancellationToken[]{ token , tokenBuffer}))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    List<WebViewCheckM> list = new List<WebViewCheckM>();
                    // Maps this cheque to its transfer form. The packet then carries a list of
                    // exactly one item.
                    list.Add(await ViewChechMMapper.Instance.MapAsync(ContextGuid, this, new WebViewCheckM(), token: token));
                    var packet = PacketParser.Entities.WebViewCheckM.GenerateSaveRequest(list);
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    // The waiter is created before SendData, so it is already in place when a
                    // response for this Guid arrives. Disposing it ends the wait.
                    using (ViewCheckMWaiter waiter = new ViewCheckMWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), this.Guid, dis.Token))
                    {
                        ClsCache.GetCache(ContextGuid).SendData(packet, priority);
                        var resposne = await waiter.WaitForSaveResponse("ViewCheckMBusinessWaiter");
                        ret.AddReturnedValue(resposne);
                        if (!ret.HasError)
                        {
                            if(resposne?.value is not null)
                                ret.AddReturnedValue(await SetSaveResultAsync(resposne.value,token));
                        }
                        // When the caller has not cancelled, an error in ret is thrown here and
                        // caught below, so it gets logged as well as returned.
                        if (!token.IsCancellationRequested)
                            ret.throwExceptionIfError();
                    }
                }
            }
            catch (OperationCanceledException oc)
            {
                ret.AddReturnedValue(oc);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);
            }

            return ret;
        }

        /// <summary>
        /// Passes config to the repository's forced status update, under the static semaphore and
        /// inside either the caller's transaction or one it opens and settles itself.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ForceUpdateChecqueStatusAsync(string contextGuid, ViewChequeMForceUpdateConfig config, CancellationToken token = default, string tranName="")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();
            var ret = new ReturnedSaveFuncInfo();
            var transactionHasBeenCreated = false;
            try
            {
                using (var dis = await _databaseSemaphore.GaurdAsync(true, "ViewCheckMBusiness/ForceUpdateChecqueStatusAsync", 60000, new CancellationToken[]{ token }))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                    // Set even when beginning the transaction returned an error. The HasError
                    // check then returns early, and finally settles that transaction as failed.
                    transactionHasBeenCreated = true;
                    if (ret.HasError)
                        return ret;
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.IViewCheckMRepository.ForceUpdateChecqueStatusAsync(config, token, tranName));
                }
            }
            catch (OperationCanceledException oc)
            {
                ret.AddReturnedValue(oc);
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
            }

            return ret;
        }

    }
}
