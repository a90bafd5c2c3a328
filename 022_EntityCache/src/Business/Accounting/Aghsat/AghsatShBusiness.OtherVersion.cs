/*
 * Holds one AghsatSh record as a business object: its stored fields, validation, saving and
 * removal inside a database transaction, and the push of the record to the server. SaveAsync
 * validates through CheckValidationAsync, serialises writes on a static semaphore, keeps the
 * Tafsil sum in step with unpaid prices, marks the related Tafsil and Account as needing a send,
 * saves through the repository and then settles its own transaction. After a successful save it
 * calls Send2ServerAsync, which maps the record, sends packets, waits for the matching response
 * and applies it through SetSaveResultAsync. ResendNotSentsAsync pushes every unsent record with
 * bounded parallelism. CalculatePardakhtAsync spreads one payment over the chosen record and the
 * other NotPaid records of the same Tafsil, splitting any remainder into a new record.
 */
using EntityCache.Core;
using EntityCache.Core.DatabaseAccess;
using EntityCache.Core.Repository;
using EntityCache.Core2;
using EntityCache.Core2.Repository;
using EntityCache.Interfaces.Sync;
using EntityCache.Assistance;
using EntityCache.Mapping.BusinessMappers.Accounting.Aghsat;
using EntityCache.Mapping.DbMappes;
using EntityCache.Mapping.WebMappers;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Assistance;

using PacketParser.BusinessLayer;

using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Enums;

using PacketParser.EventArgs;

using PacketParser.Filters;
using PacketParser.Filters.Khazane;
using PacketParser.TransferLayer;
using PacketParser.TransferLayer.Notifier;
using PacketParser.TransferLayer.Waiters;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer.Models;
using EntityCache.Business.Core;
using PacketParser.Models;
using PacketParser.EventArgs.Models;
using EntityCache.Business.Accounting.Coding;

namespace EntityCache.Business.Accounting.Aghsat
{
    /// <summary>
    /// Each instance carries the ContextGuid that selects its cache, its own send semaphore and
    /// cancellation sources, and the last loaded payment report.
    /// </summary>
    public class AghsatShBusiness : BaseBusiness<AghsatShBusiness>, IAghsatShakhsi
    {
        #region databaseProps
        /// <summary>
        /// Key passed to ClsCache.GetCache for every repository, database manager and transaction
        /// lookup made by the instance members; the constructor sets it.
        /// </summary>
        public override string ContextGuid { get; set; }

        /// <summary>
        /// Resolved from the cache on each access rather than stored, and excluded from
        /// System.Text.Json serialization.
        /// </summary>
        [System.Text.Json.Serialization.JsonIgnore]
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;
        #endregion

        #region BusinessLogic
        #region Props             
        #region dbProps

        public Guid Guid { get; set; }

        public EnAghsatShStatus St { get; set; }

        /// <summary>
        /// Matched by the search in GetAllAsync, shown in progress reports of SaveRangeAsync and
        /// quoted in the description of a split-off remainder; NextId2Async supplies values for new
        /// records.
        /// </summary>
        public int ID2 { get; set; }

        public DateTime Modified { get; set; } = DateTime.Now;

        public Guid TafsilGuid { get; set; }

        public Guid MoeinGuid { get; set; }

        public bool Status { get; set; } = true;

        /// <summary>
        /// Defaults to one month after creation; DateSarresidSh formats it for search and for the
        /// sort order in GetAllAsync.
        /// </summary>
        public DateTime DateSarResid { get; set; } = DateTime.Now.AddMonths(1);

        public DateTime DateM { get; set; } = DateTime.Now;

        public string Description { get; set; }

        public Guid UserGuid { get; set; }

        /// <summary>
        /// Backing field; null means no payment is linked, and Guid.Empty is never stored because
        /// the setter turns it into null.
        /// </summary>
        private Guid? pardakhtGuid;

        /// <summary>
        /// Whether this has a value decides whether SaveAsync and RemoveAsync adjust the Tafsil sum
        /// by Price. Assigning a payment starts a background load of its report, so PardakhtDateSh
        /// and PardakhtSum change only when that load finishes.
        /// </summary>
        public Guid? PardakhtGuid
        {
            get => pardakhtGuid;

            set
            {
                try
                {
                    // A null field never equals Guid.Empty in this lifted comparison, so clearing
                    // an already cleared value still runs the branch below and raises the two
                    // notifications again.
                    if (pardakhtGuid == (value ?? Guid.Empty)) return;

                    // Clearing also drops the cached report, so PardakhtDateSh falls back to an
                    // empty string and PardakhtSum to 0.
                    if ((value ?? Guid.Empty) == Guid.Empty)
                    {
                        pardakhtGuid = null;
                        _payment = null;

                        // Notifications are marshalled to the UI thread through UiInvokerHolder;
                        // with no invoker instance nothing is raised.
                        if (PropertyChanged != null)
                        {
                            UiInvokerHolder.Instance?.RunOnUiThread(() =>
                            {
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PardakhtDateSh)));
                                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PardakhtSum)));
                            });
                        }
                    }
                    else
                    {
                        pardakhtGuid = value.Value;

                        // Cancelling the previous source signals a load started by an earlier
                        // assignment to stop, so quick successive assignments do not leave several
                        // loads running on the same token.
                        _pardakhtToken?.Cancel();
                        _pardakhtToken = new CancellationTokenSource();
                        var token = _pardakhtToken.Token;

                        // Not awaited: the setter returns at once and callers reading PardakhtSum
                        // right after assigning still see the previous value or 0.
                        Task.Run(() => GetPardakhtAsync(token));
                    }

                }
                catch (Exception ex)
                {
                    // Failures in the setter are logged and swallowed, so an assignment never
                    // throws.
                    Log.Error(ex, "");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Last loaded payment report; written from the background load and read by PardakhtDateSh
        /// and PardakhtSum.
        /// </summary>
        private PardakhtReportBusiness _payment;

        public decimal Price { get; set; }

        /// <summary>
        /// SaveAsync sets NeedToSendToServer for OpArzYar saves on a local cache;
        /// ResendNotSentsAsync skips records whose stored status is DeliveredToServer or
        /// DeliverdToClient.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        public ENSource Source { get; set; }
        #endregion
        /// <summary>
        /// Empty string and 0 until a payment report has been loaded or after the payment is
        /// cleared.
        /// </summary>
        public string PardakhtDateSh => _payment?.DateSh ?? "";

        public decimal PardakhtSum => _payment?.Sum ?? 0;

        public string StatusName => PacketParser.Utilities.GetDisplay(St);



        /// <summary>
        /// Per instance, so only one Send2ServerAsync of the same object holds it at a time while
        /// different records send in parallel.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Replaced on every Send2ServerAsync call; the previous source is cancelled first and its
        /// token goes to the guard as a second cancellation source.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        private CancellationTokenSource _pardakhtToken = new CancellationTokenSource();



        /// <summary>
        /// Loads the report for the current PardakhtGuid into _payment and raises the
        /// derived-property notifications even when no payment is set. With no PardakhtGuid it
        /// returns whatever _payment holds, which the setter has already cleared. A token cancelled
        /// on entry or any exception gives null.
        /// </summary>
        public async Task<PardakhtReportBusiness> GetPardakhtAsync(CancellationToken token = default, string tranName = "")
        {
            try
            {
                if (token.IsCancellationRequested) return null;

                if (PardakhtGuid.HasValue)
                {
                    var pardakht = await PardakhtBusiness.GetReportAsync(
                      ContextGuid,
                      PardakhtGuid.Value, token,
                      tranName);

                    // Written off the UI thread; the notifications below tell bound views to
                    // reread the derived values.
                    _payment = pardakht;
                }

                if (PropertyChanged != null)
                {
                    UiInvokerHolder.Instance?.RunOnUiThread(() =>
                    {
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PardakhtDateSh)));
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(PardakhtSum)));
                    });
                }

                return _payment;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

                return null;
            }
        }

        /// <summary>
        /// Looks a record up by its Guid through the cache repository of the given context.
        /// </summary>
        public static Task<AghsatShBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "") =>
            ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository.GetAsync(guid, token, tranName);

        /// <summary>
        /// Same lookup by ID2 instead of Guid.
        /// </summary>
        public static Task<AghsatShBusiness> GetAsync(string contextGuid, int id2, CancellationToken token = default, string tranName = "") =>
        ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository.GetAsync(id2, token, tranName);

        /// <summary>
        /// Converted by Calendar.MiladiToCalture on every read; the search and the sort in
        /// GetAllAsync work on this text, not on the DateTime.
        /// </summary>
        public string DateSarresidSh => Calendar.MiladiToCalture(DateSarResid);

        public string FullName { get; set; }

        public PardakhtChequeShMetaData MetaData { get; set; }

        public DateTime? DateUtc { get; set; }

        /// <summary>
        /// Collects problems into the result instead of throwing. An empty TafsilGuid returns at
        /// once with that single error; otherwise the Tafsil, Moein and cashier user are looked up
        /// and each one that is missing adds an error. Exceptions are logged and folded into the
        /// result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, string tranName, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (this.TafsilGuid == Guid.Empty)
                    return ret.AddError(system, "طرف حساب قسط پرداختنی معتبر نمی باشد!");

                if (await TafsilBusiness.GetAsync(this.ContextGuid, system, this.TafsilGuid, tranName, token) == null)
                    ret.AddError(system, "طرف حساب قسط دریافتنی یافت نشد");

                var tafsil = await TafsilBusiness.GetAsync(this.ContextGuid, system, this.TafsilGuid, tranName, token);
                var moein = await MoeinBusiness.GetAsync(this.ContextGuid, this.MoeinGuid, tranName, token);
                var user = await CashierBusiness.GetAsync(this.ContextGuid, this.UserGuid, token, tranName);

                if (tafsil == null)
                    ret.AddError($"حساب تفصیلی با شناسه({TafsilGuid}) در سیستم یافت نشد.");

                if (moein == null)
                    ret.AddError($"حساب معین با شناسه({MoeinGuid}) در سیستم یافت نشد.");

                if (user == null)
                    ret.AddError($"کاربر با شناسه({UserGuid}) در سیستم یافت نشد.");

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// awaitOnSemaphore goes to the database guard, await4send decides whether the server send
        /// is awaited and added to the result, and tryCount goes to the repository and the Tafsil
        /// sum updates.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(
            EnSystem system,
          CancellationToken token = default,
          Priority priority = Priority.Realtime,
          bool sendToServer = true,
          bool awaitOnSemaphore = true,
          bool await4send = false,
          short tryCount = 10,
          string tranName = "")
        {
            // An empty tranName means this call owns the transaction: it makes a fresh name,
            // begins it and settles it in finally. A supplied name joins the caller's transaction
            // and leaves it open.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            // Validation runs before the transaction is begun, so an owned transaction is passed
            // as an empty name here.
            ReturnedSaveFuncInfo ret = await CheckValidationAsync(system, autoTran ? "" : tranName, token);

            var transactionHasBeenCreated = false;
            var cache = ClsCache.GetCache(ContextGuid);

            try
            {
                // Only OpArzYar turns validation errors into an exception, caught below before any
                // transaction exists. For other systems the errors stay in ret and the HasError
                // check after the edit step returns before anything is saved, with the begun
                // transaction settled in finally.
                if (system == EnSystem.OpArzYar)
                    ret.throwExceptionIfError();

                // A disabled buffer on the cache cancels the server send whatever the caller asked
                // for.
                sendToServer = sendToServer && cache.BufferEnable;

                // The semaphore is static, so saves of all records in the process run one at a
                // time; the guard waits up to 6000 ms and releases on dispose.
                using (var dis = await PacketParser.Utilities.GaurdAsync(
                    _databaseSemaphore,
                    awaitOnSemaphore,
                    "AghsatShBusiness/SaveAsync",
                    6000,
                    token))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    if (autoTran)
                        ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    // Set only after the guard and the begin step, so finally settles an owned
                    // transaction only once it has been begun.
                    transactionHasBeenCreated = true;

                    // For a local edit not made by the server, the stored copy is read first; if
                    // it had no payment its old Price is added back to the Tafsil sum, undoing the
                    // subtraction made when it was saved. Example: stored unpaid 500 edited to
                    // unpaid 700 gives +500 here and -700 below, net -200; edited to paid gives
                    // only +500.
                    if (ChangeStatus == EntityChangeSt.Edited && system != EnSystem.OpServer &&
                        cache.Source == ENSource.Local)
                    {
                        var obj = await GetFromDatabaseAsync(ContextGuid, Guid, token, tranName);

                        if (obj != null && !obj.PardakhtGuid.HasValue)
                            ret.AddReturnedValue(await TafsilBusiness.UpdateSumAghsatAsync(
                          ContextGuid,
                          TafsilGuid,
                          obj.Price,
                          tryCount,
                          token,
                          tranName));
                    }

                    if (ret.HasError) return ret;

                    // The record's own status is marked for sending only for OpArzYar saves on a
                    // local cache; other callers keep the ServerStatus they set.
                    if (system == EnSystem.OpArzYar && cache.Source == ENSource.Local)
                        ServerStatus = ServerStatusForClient.NeedToSendToServer;

                    // The Tafsil and the Account sharing TafsilGuid are marked as needing a send
                    // before the record is saved, all within the same transaction.
                    ret.AddReturnedValue(await TafsilBusiness.UpdateServerStatusAsync(
                      ContextGuid,
                      TafsilGuid,
                      ServerStatusForClient.NeedToSendToServer,
                      token,
                      tranName));

                    ret.AddReturnedValue(await cache.CacheRepository.Account.UpdateServerStatusAsync(
                      TafsilGuid,
                      ServerStatusForClient.NeedToSendToServer,
                      token,
                      tranName));

                    ret.AddReturnedValue(await cache.CacheRepository.AghsatShRepository.SaveAsync(
                      this,
                      tryCount,
                      token,
                      tranName));

                    // A failed repository save stops here, so the Tafsil sum is not reduced for a
                    // record that was not stored.
                    if (ret.HasError) return ret;

                    if (system != EnSystem.OpServer)
                    {
                        // An unpaid record reduces the Tafsil sum by its new Price, the
                        // counterpart of the add-back above and of the add in RemoveAsync.
                        if (!PardakhtGuid.HasValue && cache.Source == ENSource.Local)
                        {
                            ret.AddReturnedValue(await TafsilBusiness.UpdateSumAghsatAsync(
                              ContextGuid,
                              TafsilGuid,
                              -Price,
                              tryCount,
                              token,
                              tranName));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // Settles only a transaction this call began, passing the error flag to
                // ClsCache.TransactionDestiny.
                if (autoTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));

                if (ret.HasError)
                    LogError(ret);


                // The send starts after the transaction is settled; when not awaited, its outcome
                // does not reach ret.
                if (!ret.HasError & sendToServer)
                {
                    if (await4send)
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    else
                        _ = Task.Run(() => Send2ServerAsync(token, system, priority));

                }

                // Resends not-yet-sent Kol, Moein, Tafsil and Account data in the background; this
                // depends only on the buffer, the cache source and the system, not on sendToServer
                // or on errors.
                if (ClsCache.GetCache(ContextGuid).BufferEnable
                    && cache.Source == ENSource.Local
                    && system != EnSystem.OpServer)
                    _ = Task.Run(() => SendEntitiesToServerAsync(token));

                // The saved event is raised only for successful OpClient saves.
                if (!ret.HasError && system == EnSystem.OpClient)
                    ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.AghsatSh.RaiseGhestSaved(this, EventArgs.Empty);
            }

            return ret;
        }

        /// <summary>
        /// Waits 500 ms, then runs the four resends concurrently; any failure is only logged.
        /// </summary>
        private async Task SendEntitiesToServerAsync(CancellationToken token = default)
        {
            using var monotor = new JaegerMonitor();

            try
            {
                await Task.Delay(500);
                await Task.WhenAll(
                  KolBusiness.ResendNotSents(this.ContextGuid, token),
                  MoeinBusiness.ResendNotSentsAsync(this.ContextGuid, token),
                  TafsilBusiness.ResendNotSentsAsync(this.ContextGuid, token),
                  AccountBusiness.ResendNotSentsAsync(this.ContextGuid, default(EnSystem), token));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Logs the error message together with the whole record serialised to JSON; a
        /// serialisation failure is logged and swallowed so it cannot hide the original error.
        /// </summary>
        private void LogError(ReturnedSaveFuncInfo ret)
        {
            try
            {
                var json = Json.ToStringJson(this);
                Log.Error("خطا در ذخیره قسط شخصی\r\n" + ret.ErrorMessage + "\r\nJsonFata=>\r\n" + json);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Uses the same transaction ownership rule as SaveAsync but no semaphore and no server
        /// send. After the repository removal, an unpaid record adds its Price back to the Tafsil
        /// sum; for example removing an unpaid 300 adds 300.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.AghsatShRepository.RemoveAsync(
                  this.Guid,
                  tryCount,
                  token,
                  tranName));

                // A failed removal returns before the sum changes; an owned transaction is still
                // settled in finally with the error flag.
                if (ret.HasError) return ret;

                if (!PardakhtGuid.HasValue)
                    ret.AddReturnedValue(await TafsilBusiness.UpdateSumAghsatAsync(
                      ContextGuid,
                      TafsilGuid,
                      Price,
                      tryCount,
                      token,
                      tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(
                      ContextGuid,
                      tranName,
                      ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Next ID2 from the repository, read inside the given transaction when one is named.
        /// </summary>
        public static Task<int> NextId2Async(
            string contextGuid,
            CancellationToken token = default,
            string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository.NextId2Async(token, tranName);
        }

        /// <summary>
        /// The repository applies the filter, then each term from Text.SplitString narrows the rows
        /// further. A row stays if any of its date text, ID2, FullName, Description or Price
        /// matches the term, and every term must match some field. Example: terms 1402 and 500 keep
        /// rows where one field matches 1402 and one matches 500.
        /// </summary>
        public static async Task<List<AghsatShBusiness>> GetAllAsync(
            string contextGuid,
            AghsatShFilter filter,
            CancellationToken token = default,
            string tranName = "")
        {
            using var monitor = new JaegerMonitor();

            try
            {
                // Normalises a null search string on the caller's filter object itself, not on a
                // copy.
                if (string.IsNullOrEmpty(filter.SearchString))
                    filter.SearchString = "";

                IEnumerable<AghsatShBusiness> result = await ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository.GetAllAsync(filter, token, tranName);

                var tbl = Text.SplitString(filter.SearchString);

                if (tbl?.Count > 0)
                {
                    foreach (var item in tbl)
                    {
                        if (!string.IsNullOrEmpty(item?.Trim()))
                        {
                            result = result?.Where(x =>
                                Text.StringComparisons(x.DateSarresidSh, item, StringComparison.OrdinalIgnoreCase) ||
                                Text.StringComparisons(x.ID2, item, StringComparison.OrdinalIgnoreCase) ||
                                (!string.IsNullOrEmpty(x.FullName) && Text.StringComparisons(x.FullName, item, StringComparison.OrdinalIgnoreCase)) ||
                                (!string.IsNullOrEmpty(x.Description) && Text.StringComparisons(x.Description, item, StringComparison.OrdinalIgnoreCase)) ||
                                Text.StringComparisons(x.Price, item, StringComparison.OrdinalIgnoreCase));
                        }
                    }
                }

                // Sorted by the formatted date string, so the order is the text order of that
                // string.
                result = result?.OrderBy(o => o.DateSarresidSh);

                return result?.ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

                throw;
            }
        }

        /// <summary>
        /// Saves items one after another, each through SaveAsync with the shared tranName; with an
        /// empty name each item gets its own transaction, so items saved before a failure stay
        /// saved. A null item throws, which is caught and ends the loop with an error in the
        /// result.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(
            EnSystem system,
            CancellationToken token,
            Priority priority,
            List<AghsatShBusiness> lst,
            bool sendToServer,
            bool awaitOnSend = false,
            short tryCount = 10,
            string tranName = "",
            Action<PercenteCompletedEventArgs> percentCompleted = null)
        {
            var ret = new ReturnedSaveFuncInfo();
            var invokeToken = new CancellationTokenSource();

            try
            {
                if (lst?.Any() != true)
                    return ret;

                int current = 0;

                foreach (var item in lst)
                {
                    current++;
                    if (item == null)
                        throw new NullReferenceException("list contains null items!");

                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // Each item waits on the database semaphore and forwards sendToServer and
                    // awaitOnSend to SaveAsync.
                    ret.AddReturnedValue(await item.SaveAsync(system, token, priority, sendToServer, true, awaitOnSend, tryCount, tranName));

                    if (percentCompleted != null)
                    {
                        // Every progress report carries a token that cancels after 60000 ms, and
                        // the previous report's token is cancelled when a new report is made.
                        invokeToken?.Cancel();
                        invokeToken = new CancellationTokenSource(60000);
                        var tkn = invokeToken.Token;

                        percentCompleted.Invoke(new PercenteCompletedEventArgs(lst.Count(), current, item.ID2.ToString(), tkn));
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (percentCompleted != null)
                {
                    invokeToken?.Cancel();
                    invokeToken = new CancellationTokenSource(60000);
                    var invokeTkn = invokeToken.Token;

                    // The closing report of total out of total runs on a background task without
                    // being awaited, and it is made after early returns, cancellation and errors
                    // too.
                    Task.Run(() =>
                    {
                        percentCompleted.Invoke(new PercenteCompletedEventArgs(lst?.Count() ?? 0, lst?.Count() ?? 0, "", invokeTkn));
                    });
                }
            }

            return ret;
        }

        /// <summary>
        /// Shared by every instance; SaveAsync is the only user in this class.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        public override IEditableDelivery GetRepository() => ClsCache.GetCache(this.ContextGuid).CacheRepository.AghsatShRepository;

        /// <summary>
        /// Applies the server's SaveResponse to the stored record under the usual transaction
        /// ownership rule. A cancellation is swallowed, leaving the result without an error, so an
        /// owned transaction is settled as successful.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(
          SaveResponse item,
          CancellationToken token = default,
          short tryCount = 10,
          string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));


                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.AghsatShRepository.SetSaveResult(
                    item,
                    token,
                    tryCount,
                    tranName));

            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(
                      ContextGuid,
                      tranName,
                      ret.HasError));
            }

            return ret;
        }

        /// <summary>
        /// Maps this record to its web form through AghsatShMapper.
        /// </summary>
        public Task<WebAghsatShakhsi> ToWebItemAsync(CancellationToken token = default) => AghsatShMapper.Instance.MapAsync(ContextGuid, this, new WebAghsatShakhsi(), token: token);

        /// <summary>
        /// Deletes the listed Guids through the repository with a fixed try count of 3.
        /// </summary>
        public static Task<ReturnedSaveFuncInfo> DeleteRangeAsync(string contextGuid, List<Guid> eConnectionData, CancellationToken token = default)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository.DeleteRangeAsync(eConnectionData, 3, token);
        }

        /// <summary>
        /// Maps the record into a one-item list, builds the request packets, sends them and waits
        /// for the matching save response; a successful response with a value is applied through
        /// SetSaveResultAsync in its own transaction. The guard waits up to 60000 ms on the
        /// per-instance semaphore.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Realtime)
        {
            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();

            try
            {
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var tokenSemaphore = _sendToken.Token;

                using (var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "AghsatMBusiness/Send2ServerAsync", 60000, token, tokenSemaphore))
                {
                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    var lst = new List<WebAghsatShakhsi> { await AghsatShMapper.Instance.MapAsync(ContextGuid, this, new WebAghsatShakhsi(), token: token) };

                    var paks = WebAghsatShakhsi.GenerateSaveRequest(lst);

                    if (dis.Token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    // The waiter is created for this Guid before the packets are dispatched, so a
                    // quick response can be matched.
                    using (var waiter = new AghsatShWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token))
                    {
                        // SendData runs on the thread pool without being awaited; only what the
                        // waiter returns reaches the result.
                        _ = Task.Run(() =>
                            ClsCache.GetCache(ContextGuid).SendData(paks, priority),
                            token);

                        var res = await waiter.WaitForSaveResponse("AghsatShBusinessWaiter");

                        ret.AddReturnedValue(res);

                        if (!ret.HasError)
                        {
                            if (res?.value != null)
                            {
                                ret.AddReturnedValue(await SetSaveResultAsync(res.value, token));
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// An empty Guid gives null without touching the repository.
        /// </summary>
        public static Task<AghsatShBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            if (guid == Guid.Empty)
                return Task.FromResult<AghsatShBusiness>(null);

            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository.GetFromDatabaseAsync(guid, token, tranName);
        }

        /// <summary>
        /// Instance entry point that forwards to the static ResendNotSentsAsync.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName, short maxParalelTask)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxParalelTask);
        }

        /// <summary>
        /// Builds a fixed text for each of the three handled statuses, adding the description on a
        /// new line when present; any other value throws and is logged before rethrowing. Results
        /// are already completed tasks.
        /// </summary>
        internal Task<string> GetUiDescriptionAsync()
        {
            try
            {
                switch (St)
                {
                    case EnAghsatShStatus.Paid:
                        return Task.FromResult("اقساط شخصی پرداخت شده" + (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                    case EnAghsatShStatus.NotPaid:
                        return Task.FromResult("اقساط شخصی پرداخت نشده" + (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                    case EnAghsatShStatus.Canceled:
                        return Task.FromResult("اقساط شخصی ابطال شده" + (string.IsNullOrEmpty(Description) ? "" : "\r\n" + Description));
                    default:
                        throw new NotImplementedException($"chequeSh status is not valid. {Status}");
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Sends every record the repository reports as not sent, keeping at most maxParalelTask
        /// sends in flight, and reports progress through the cache's GhestSh sync part when it
        /// exists. level records the stage reached so the error log shows where a failure happened.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, CancellationToken token = default, string tranName = "", short maxParalelTask = 20)
        {
            using var monitor = new JaegerMonitor();

            int level = 0;
            var ret = new ReturnedSaveFuncInfo();
            var par = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.GhestSh;

            try
            {
                if (par != null)
                {
                    par.ShortMessage = "در حال ارسال اقساط شخصی";
                    par.Status = SyncStatus.Syncing;
                    // FinalStatus refers to the same result object, so everything added to ret
                    // later is visible through it.
                    par.FinalStatus = ret;
                    par.Group = SyncPart.Godowns;
                }
                var token2 = token;





                if (token2.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                var cache = ClsCache.GetCache(contextGuid);

                // A cancelled buffer token counts as the cache being offline and ends the run with
                // an error.
                if (cache.BufferCancellationToken.IsCancellationRequested)
                    return ret.AddError(EnSystem.OpArzYar, "کش آنلاین نیست!!!!");


                level = 50;
                if (ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository == null)
                    throw new NullReferenceException("ClsCache.GetCache(contextGuid) .CacheRepository.AghsatShRepository is null");


                level = 51;
                // A null list from the repository becomes empty, so the empty check below handles
                // both.
                var lst = await ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository.GetAllNotSentAsync(token2, tranName) ?? new List<Guid>();

                level = 52;
                if (par != null)
                {
                    par.TotalCount = lst?.Count ?? 0;
                }

                level = 6;
                if (token2.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // Nothing to send is reported as information, not an error, so finally marks the
                // part Successful.
                if (lst?.Any() != true)
                {
                    return ret.AddInformation($"اقساط شخصی سینک هستند تعداد اقساط شخصی سینک شده:{lst?.Count ?? 0}");
                }

                var tbl = new List<Task<ReturnedSaveFuncInfo>>();


                int current = 0;
                decimal TotalCount = lst?.Count ?? 0;

                if (lst?.Any() == true)
                {
                    foreach (var item in lst)
                    {
                        if (token2.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        current = checked(current + 1);

                        // Each record is read fresh from the database so the delivered check sees
                        // its stored status.
                        var obj = await AghsatShBusiness.GetFromDatabaseAsync(contextGuid, item, token2, tranName);

                        if (par != null)
                        {
                            par.ShortMessage = $"اقساط شخصی {obj.Description}-{obj.Price:N0}";
                            par.Count = current;
                        }

                        if (token2.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        // Records already delivered are skipped with an informational entry and
                        // start no send.
                        if (obj.ServerStatus == ServerStatusForClient.DeliveredToServer ||
                            obj.ServerStatus == ServerStatusForClient.DeliverdToClient)
                        {
                            ret.AddInformation(
                              "current status on database is delivered!" + "\r\n"
                              + $"EntityType: AghsatSh " + "\r\n"
                              + $"EntityGuid:{obj?.Guid ?? Guid.Empty}");

                            continue;
                        }

                        if (token2.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        // Each send runs as OpArzYar on the thread pool.
                        tbl.Add(Task.Run(() => obj.Send2ServerAsync(token2, EnSystem.OpArzYar, Priority.Realtime), token2));

                        // Once maxParalelTask sends are running, the next start waits for one to
                        // finish. Example: with 20 and 50 records, starts 21 to 50 each wait for a
                        // finished send, and the last 20 are awaited together after the loop.
                        if (tbl.Count >= maxParalelTask)
                        {
                            var take = await Task.WhenAny(tbl);

                            // Send2ServerAsync catches its own failures, so awaiting a finished
                            // task normally yields a result rather than throwing.
                            var res = await take;

                            ret.AddReturnedValue(res);

                            tbl.Remove(take);
                        }
                    }


                    ret.AddReturnedValue(await Task.WhenAll(tbl));
                }

                if (token2.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                level = 21;

                tbl = null;
            }
            catch (Exception ex)
            {
                // Logs the stage number and whether the repository was missing, to tell the
                // failing step apart.
                Log.Error(ex, $"Line:{level}//ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository null:{(ClsCache.GetCache(contextGuid)?.CacheRepository?.AghsatShRepository == null)}");

                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The sync part's final status follows whether any error was collected, including
                // early returns for cancellation.
                if (par != null)
                {
                    if (ret.HasError)
                    {
                        par.ShortMessage = "با شکست مواجه شد";
                        par.Status = SyncStatus.Failed;
                    }
                    else
                    {
                        par.ShortMessage = $"با موفقیت انجام شد.";
                        par.Status = SyncStatus.Successful;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Builds an unsaved new record: ChangeStatus New, Source from the cache, the current
        /// cashier as user, price 0 when none is given, Tafsil only when a non-empty Guid is given,
        /// description passed through Text.FixString, and the given Guid or a new one. ID2 and
        /// MoeinGuid are left for the caller.
        /// </summary>
        public static async Task<AghsatShBusiness> GenerateNewWithDefaultsAsync(string contextGuid,
          Guid? tafsilGuid = null, Guid? guid = null,
          decimal? price = null, string description = "",
          CancellationToken token = default,
          string tranName = "")
        {
            AghsatShBusiness ret;

            try
            {
                ret = new AghsatShBusiness(contextGuid);
                ret.ChangeStatus = EntityChangeSt.New;
                ret.Source = ClsCache.GetCache(contextGuid).Source;

                ret.UserGuid = (await CashierBusiness.GetCurrentCashierAsync(contextGuid, token)).Guid;

                ret.Price = price ?? 0;

                if ((tafsilGuid ?? Guid.Empty) != Guid.Empty)
                {
                    ret.TafsilGuid = tafsilGuid.Value;
                }

                if (!string.IsNullOrEmpty(description))
                    ret.Description = Text.FixString(description);

                if ((guid ?? Guid.Empty) != Guid.Empty)
                    ret.Guid = guid.Value;
                else
                    ret.Guid = Guid.NewGuid();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Pass-through to the repository's report query.
        /// </summary>
        public static Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(
            string contextGuid,
            BedehiTalabReportFilter filter,
            CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository.GetAllReportAsync(filter, token, tranName);
        }

        /// <summary>
        /// Pass-through to the repository's summary, optionally limited by the two dates.
        /// </summary>
        public static Task<List<AghsatSHSummaryViewModel>> GetSummaryAsync(
         string contextGuid, DateTime? date1 = null,
         DateTime? date2 = null, CancellationToken token = default,
         string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.AghsatShRepository.GetSummaryAsync(date1, date2, token, tranName);
        }

        /// <summary>
        /// Applies one payment starting at the chosen record and continuing through the other
        /// NotPaid records of its Tafsil in date-text order. A missing record or payment returns an
        /// empty result. Each step saves through SaveAsync under tranName, so with an empty name
        /// every step commits on its own.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> CalculatePardakhtAsync(string contextGuid, Guid pardakhtGuid, Guid qestGuid, CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var qest = await AghsatShBusiness.GetAsync(contextGuid, qestGuid, token, tranName);

                if (qest == null)
                    return res;

                var qestPrice = qest.Price;
                var pardakht = await PardakhtBusiness.GetAsync(contextGuid, pardakhtGuid, true, token, tranName);

                if (pardakht == null)
                    return res;

                var pardakhtSum = pardakht.Sum;

                var filter = new AghsatShFilter()
                {
                    TafsilGuid = qest.TafsilGuid,
                    Status = EnAghsatShStatus.NotPaid
                };

                var lstAghsat = await AghsatShBusiness.GetAllAsync(contextGuid, filter, token, tranName);
                lstAghsat?.RemoveAll(x => x.Guid == qest.Guid);
                var guid = qest.Guid;
                decimal price = 0;
                AghsatShBusiness cls;
                // Payment larger than the record: mark records paid while the remainder exceeds
                // the next price, then pay part of the next one. Example: payment 1000, record
                // 400, next 300 and 500: 400 and 300 are paid leaving 300; 300 > 500 fails, so the
                // 500 record becomes a paid 300 and a new 200 record is added.
                if (pardakhtSum - qestPrice > 0)
                {
                    while (pardakhtSum > price)
                    {
                        res.AddReturnedValue(await AghsatShBusiness.ElamPardakhtAsync(contextGuid, guid, pardakht.Guid, token, tranName));

                        // The remainder is reduced by the price reloaded after saving, not by the
                        // price held in the list.
                        pardakhtSum = pardakhtSum - (await GetAsync(contextGuid, guid)).Price;

                        cls = lstAghsat?.Take(1)?.FirstOrDefault();

                        // No further unpaid record: an empty Guid stops the loop and skips the
                        // partial step, leaving any excess unassigned.
                        if (cls == null)
                        {
                            guid = Guid.Empty;
                            break;
                        }
                        lstAghsat.Remove(cls);
                        price = cls.Price;
                        guid = cls.Guid;
                    }
                    if (pardakhtSum > 0 && guid != Guid.Empty)
                    {
                        res.AddReturnedValue(await AghsatShBusiness.ElamPardakhtGuidAsync(contextGuid, guid, pardakht.Guid, pardakhtSum, token, tranName));
                        // Equal remainder and price produce no new record.
                        if (price - pardakhtSum > 0)
                            res.AddReturnedValue(await AghsatShBusiness.AddNewGhestAsync(contextGuid, guid, price - pardakhtSum, token, tranName));
                    }
                }
                else if (pardakhtSum - qestPrice < 0)
                {
                    res.AddReturnedValue(await AghsatShBusiness.ElamPardakhtGuidAsync(contextGuid, qest.Guid, pardakht.Guid, pardakhtSum, token, tranName));
                    res.AddReturnedValue(await AghsatShBusiness.AddNewGhestAsync(contextGuid, qest.Guid, qestPrice - pardakhtSum, token, tranName));
                }
                else
                {
                    qest.PardakhtGuid = pardakht.Guid;
                    res.AddReturnedValue(await qest.SaveAsync(EnSystem.OpClient, token, tranName: tranName));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Reloads the record and the payment and links the record to the payment's Guid, then
        /// saves as OpClient with the server send started but not awaited.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> ElamPardakhtAsync(string contextGuid, Guid guid, Guid pardakhtGuid, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                var cls = await AghsatShBusiness.GetAsync(contextGuid, guid, token, tranName);

                var pardakht = await PardakhtBusiness.GetAsync(contextGuid, pardakhtGuid, true, token, tranName);

                cls.PardakhtGuid = pardakht.Guid;

                res.AddReturnedValue(await cls.SaveAsync(EnSystem.OpClient, token, Priority.Realtime, true, true, false, 10, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Links the record to the given payment Guid and overwrites its Price with r before
        /// saving; the payment itself is not loaded or checked here.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ElamPardakhtGuidAsync(string contextGuid, Guid guid, Guid pardakhtGuid, decimal r, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            try
            {
                var cls = await AghsatShBusiness.GetAsync(contextGuid, guid, token, tranName);

                cls.PardakhtGuid = pardakhtGuid;
                cls.Price = r;

                res.AddReturnedValue(await cls.SaveAsync(EnSystem.OpClient, token, Priority.Realtime, true, true, false, 10, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Creates the record that carries an unpaid remainder p: it copies due date, Tafsil, user
        /// and description (with the source ID2 appended) from the source record, dates it today
        /// and takes a fresh ID2 and Guid. MoeinGuid comes from MoeinPardakhtGuid of the Tafsil's
        /// group, and the save joins tranName.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> AddNewGhestAsync(string contextGuid, Guid guid, decimal p, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var cls = await AghsatShBusiness.GetAsync(contextGuid, guid, token, tranName);

                var cls2 = new AghsatShBusiness(contextGuid);
                cls2.DateM = DateTime.Now.Date;
                cls2.DateSarResid = cls.DateSarResid;
                cls2.Description = $"{cls.Description} باقیمانده قسط شماره ی {cls.ID2}";
                cls2.TafsilGuid = cls.TafsilGuid;
                cls2.ID2 = await AghsatShBusiness.NextId2Async(contextGuid, token, tranName);
                cls2.Price = p;
                cls2.Guid = Guid.NewGuid();
                cls2.UserGuid = cls.UserGuid;
                var tafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.OpClient, cls.TafsilGuid);
                var tfSourceGroup = await tafsil.GetTafsilGroupAsync();
                cls2.MoeinGuid = tfSourceGroup.MoeinPardakhtGuid;

                res.AddReturnedValue(await cls2.SaveAsync(EnSystem.OpClient, token, tranName: tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        #endregion

        #region Ctor

        /// <summary>
        /// Sets the context and marks the object as New; failures are logged, not thrown.
        /// </summary>
        public AghsatShBusiness(string contextGuid)
        {
            try
            {
                this.ContextGuid = contextGuid;
                this.ChangeStatus = EntityChangeSt.New;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
    #endregion
    #endregion
}
