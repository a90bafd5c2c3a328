/*
 * Represents one account row, keyed by a moein guid and a tafsil guid, as a business object that
 * saves itself through the per-context cache repository and can push itself to a server. Static
 * helpers resolve the cache from a context guid and forward sums, balances and lookups to
 * ClsCache.GetCache(contextGuid).CacheRepository.Account. The writers SetAccountAsync,
 * BallanceAccountAsync and SaveRangeAsync share one static database semaphore. Each opens a
 * transaction named by a fresh guid when the caller passes no name, and settles it through
 * ClsCache.TransactionDestiny in finally. After a successful write the instance may call
 * Send2ServerAsync, which maps itself to a WebAccount, sends it, waits for the answer and records
 * it through SetSaveResultAsync, while ResendNotSentsAsync walks the unsent account guids and
 * sends each one, together with its tafsil, in bounded parallel batches.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Interfaces.Sync;
using EntityCache.Mapping.BusinessMappers.Accounting.Coding;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Coding;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;

namespace EntityCache.Business.Accounting.Coding
{
    /// <summary>
    /// Instances are bound to one context through ContextGuid, and every instance member uses it to
    /// look up its cache, so ContextGuid must be set before any of them is called.
    /// </summary>
    public class AccountBusiness : BaseBusiness<AccountBusiness>, IAccount, PacketParser.Entities.Interfaces.IDeliverableEntity, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        #region Properties
        public Guid Guid { get; set; }


        /// <summary>
        /// Together with TafsilGuid this picks the account row; SetAccountAsync checks both exist
        /// before saving and uses both to store the balance.
        /// </summary>
        public Guid MoeinGuid { get; set; }

        public Guid TafsilGuid { get; set; }

        public decimal Account { get; set; }

        public bool Status { get; set; }

        public DateTime Modified { get; set; }

        public override string ContextGuid { get; set; }

        /// <summary>
        /// The cache is looked up again on every read, so this follows whatever cache is registered
        /// for ContextGuid at that moment.
        /// </summary>
        public override IDatabaseManager DatabaseManager
        {
            get
            {
                return ClsCache.GetCache(ContextGuid).AccDatabaseManager;



            }
        }

        /// <summary>
        /// ResendNotSentsAsync skips an account whose stored status is Delivered or
        /// SavedToDatabaseAtDestinationAndSendedAnswer.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }


        #endregion Properties



        /// <summary>
        /// Static, so only one ResendNotSentsAsync runs at a time across all instances and
        /// contexts.
        /// </summary>
        private static readonly SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Static and handed to GaurdAsync by SetAccountAsync, BallanceAccountAsync and
        /// SaveRangeAsync, so database writes from all instances and contexts contend for this one
        /// slot.
        /// </summary>
        private static readonly SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Starts with a single free slot, so SetSaveResultAsync calls run one at a time; the
        /// maximum of 10 only caps how far releases may raise the count.
        /// </summary>
        private static readonly SemaphoreSlim _connectionPoolSemaphore = new SemaphoreSlim(1, 10);
        /// <summary>
        /// Per instance, so sends of different accounts do not wait on each other, while repeated
        /// sends of the same account are serialized.
        /// </summary>
        private readonly SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on each Send2ServerAsync call; cancelling the old source signals a send of this
        /// same instance that is still in progress.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();

        public AccountBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;

        }

        #region Method
        /// <summary>
        /// Wraps the single guids in lists and calls the list overload; a null or empty moein guid
        /// passes a null moein list. Example: moeinGuid Guid.Empty and tafsil T become (null, [T]),
        /// while moeinGuid M becomes ([M], [T]). A token already cancelled yields 0 instead of
        /// throwing.
        /// </summary>
        public static Task<decimal> GetAccountSumAsync(string contextGuid, Guid? moeinGuid, Guid tafsilGuid, bool? status = true, string tranName = "", CancellationToken token = default)
        {
            try
            {
                if (token.IsCancellationRequested)
                    return Task.FromResult(0M);

                return moeinGuid != null && moeinGuid != Guid.Empty
                    ? GetAccountSumAsync(contextGuid, new List<Guid> { moeinGuid.Value }, new List<Guid> { tafsilGuid },
                        status, tranName, token) :
                    GetAccountSumAsync(contextGuid, null, new List<Guid> { tafsilGuid }, status, tranName, token);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }

        }

            /// <summary>
            /// Forwards to the repository, which returns the stored balance for the moein and
            /// tafsil pair as bytes inside the result.
            /// </summary>
            public static Task<ReturnedSaveFuncInfoWithValue<byte[]>> GetBallanceAsync(string contextGuid, Guid moeinGuid, Guid tafsilGuid,string tranName = "", CancellationToken token = new CancellationToken())
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Account.GetBallanceAsync(moeinGuid, tafsilGuid, tranName, token);
        }
        /// <summary>
        /// Forwards the lists unchanged; a null moein list reaches the repository as null.
        /// </summary>
        public static Task<decimal> GetAccountSumAsync(string contextGuid, List<Guid> moeinGuidList, List<Guid> tafsilGuidList, bool? status = true, string tranName = "", CancellationToken token = default)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Account.GetAccountSumAsync(moeinGuidList, tafsilGuidList, status, tranName, token);
        }

        /// <summary>
        /// Returns this context's account repository as the editable delivery store used by the
        /// base class.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {

            return ClsCache.GetCache(ContextGuid).CacheRepository.Account;
        }

        /// <summary>
        /// Records a server's SaveResponse for this account. With no tranName it opens its own
        /// transaction and commits or rolls it back in finally according to ret.HasError. A
        /// cancellation is added to the result without logging, while other exceptions are logged
        /// and added, so the method returns its result instead of throwing.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = new CancellationToken(), short tryCount = 10, string tranName = "")
        {

            #region Initial

            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            var ret = new ReturnedSaveFuncInfo();
            var semaphoreHasBeenTaken = false;
            #endregion Initial

            try
            {

                // Waits without the token, so this wait cannot be cancelled; the flag below makes
                // sure finally releases only a slot that was actually taken.
                await _connectionPoolSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName: tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Account.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex, "");

            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                ret.AddReturnedValue(exception);

            }
            finally
            {
                // Runs on the error paths too, so a transaction opened here is always settled,
                // with rollback chosen from ret.HasError.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));


                if (semaphoreHasBeenTaken)
                    _connectionPoolSemaphore.Release();
            }

            return ret;

        }


        /// <summary>
        /// Uses the contextGuid argument, not this instance's ContextGuid, and always passes
        /// EnSystem.Non.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token,
            string tranName = "", short maxparalelTask = 20)
        {

            return ResendNotSentsAsync(contextGuid, EnSystem.Non, token, tranName, maxparalelTask);
        }
        /// <summary>
        /// Does work only when the cache source is Seller; for any other source it returns an empty
        /// result. failCounter records how far the method got (5 after the cache checks, 6 after
        /// the fetch) and is written to the log when an exception other than cancellation is
        /// caught.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, EnSystem system, CancellationToken token = default, string tranName = "", short maxParalelTask = 10)
        {
            #region Out of Semaphore Area
            using var monitor = new JaegerMonitor(nameof(ResendNotSentsAsync));

            var failCounter = 0;

            var ret2 = new ReturnedSaveFuncInfo();

            var semaphoreHasBeenTaken = false;

            // The sender may be missing, so every progress update below is guarded by a null
            // check.
            var sender = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Account;
            #endregion Out of Semaphore Area

            #region Get Account Till token Is Cancelled, finish semaphore & send married reset table & increase version

            try
            {
                if (ClsCache.GetCache(contextGuid).Source == ENSource.Seller)
                {
                    // Waits with the token; if it is cancelled here the OperationCanceledException
                    // is caught below while semaphoreHasBeenTaken is still false, so no release
                    // happens.
                    await _resendToServerSemaphore.WaitAsync(token);
                    semaphoreHasBeenTaken = true;
                    if (sender != null)
                    {
                        sender.ShortMessage = "در حال ارسال مانده حساب ها";
                        sender.Status = SyncStatus.Syncing;
                        // FinalStatus holds the same ret2 object, so whoever watches the sender
                        // sees the results added later.
                        sender.FinalStatus = ret2;
                        sender.Group = SyncPart.NahaiAccountAndTafsil;
                    }
                    #region Get Account
                    if (token.IsCancellationRequested)
                    {

                        return ret2.AddErrorTokenIsCancelled();
                    }

                    // A null BufferCancellationToken is treated as the cache being offline and
                    // ends the run with an error.
                    if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                    {

                        return ret2.AddError(EnSystem.Non, "کش آنلاین نیست!!");
                    }

                    failCounter = 5;
                    if (token.IsCancellationRequested)
                    {

                        return ret2.AddErrorTokenIsCancelled();
                    }

                    if (ClsCache.GetCache(contextGuid).CacheRepository.Account == null)
                        throw new NullReferenceException("ClsCache.GetCache(contextGuid).CacheRepository.Account is null");

                    // A null list from the repository becomes an empty list, so the counting and
                    // loop below need no further null handling.
                    var allNotSent =
                        await ClsCache.GetCache(contextGuid)
                            .CacheRepository.Account.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();

                    if (sender != null)
                    {
                        sender.TotalCount = allNotSent?.Count ?? 0;
                    }

                    failCounter = 6;
                    #endregion Get Account



                    #region Send To SignalR Hub
                    if (token.IsCancellationRequested)
                    {

                        return ret2.AddErrorTokenIsCancelled();
                    }

                    if (allNotSent != null && allNotSent.Any())
                    {

                        var customerRows = new List<Task<ReturnedSaveFuncInfo>>();
                        // i counts every guid visited, including ones that load as null or are
                        // skipped as delivered, and is reported as the sender's Count.
                        var i = 0;
                        if (allNotSent != null && allNotSent.Any())
                            foreach (var acc in allNotSent)
                            {
                                if (token.IsCancellationRequested)
                                {

                                    return ret2.AddErrorTokenIsCancelled();
                                }

                                i++;
                                if (token.IsCancellationRequested)
                                {

                                    return ret2.AddErrorTokenIsCancelled();
                                }

                                // Each account is reloaded from the database so the status check
                                // below uses its stored state; a guid that loads as null is passed
                                // over.
                                var obj = await GetFromDatabaseAsync(contextGuid, acc, token, tranName);
                                if (obj != null)
                                {
                                    if (sender != null)
                                    {
                                        sender.Count = i;
                                    }

                                    // Already delivered accounts add information, not an error, so
                                    // they do not turn the run into a failure.
                                    if (obj.ServerStatus == ServerStatusForClient.Delivered || obj.ServerStatus == ServerStatusForClient.SavedToDatabaseAtDestinationAndSendedAnswer)
                                    {
                                        ret2.AddInformation("current status on database is delivered!" +
                                            "\r\n" + "EntityType: Account " +
                                            "\r\n" + $"EntityGuid:{obj?.Guid}");
                                        continue;
                                    }

                                    var tafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Non, obj.TafsilGuid, tranName, token);
                                    if (tafsil != null)
                                    {
                                        Guid? moeinGuid = null;
                                        decimal sum = 0;

                                        #region Set Guarantee Tafsil Account

                                        #region Most Logical way to find moein guid with tafsil hesab type

                                        // For warranty and loan tafsil types the sum is limited to
                                        // a fixed default moein; for any other type moeinGuid
                                        // stays null and the sum covers all moeins of the tafsil.
                                        if (tafsil.HType == HesabType.WarrantyTafsil)
                                            moeinGuid = ParentDefaults.MoeinCoding.CLSMoein7;
                                        else if (tafsil.HType == HesabType.LoanTafsil)
                                            moeinGuid = ParentDefaults.MoeinCoding.CLSMoein4;
                                        #endregion  Most Logical way to find moein guid with tafsil hesab type


                                        sum = await GetAccountSumAsync(contextGuid, moeinGuid,
                                            tafsil.Guid, tranName: tranName, token: token);

                                        // The fresh sum is written onto the tafsil before it is
                                        // sent, so the server receives the current amount.
                                        tafsil.Account = sum;
                                        #endregion Set Guarantee Tafsil Account

                                        // The tafsil and the account are sent as separate tasks,
                                        // so one account can add two entries to customerRows.
                                        customerRows.Add(Task.Run(() => tafsil.Send2ServerAsync(token, EnSystem.SignalR), token));
                                    }

                                    customerRows.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.SignalR), token));
                                    // Throttles sending. Example with the default of 10: once ten
                                    // sends are pending, the loop waits for whichever finishes
                                    // first, records its result and removes it before loading the
                                    // next account.
                                    if (customerRows.Count >= maxParalelTask)
                                    {
                                        var finished = await Task.WhenAny(customerRows);
                                        ret2.AddReturnedValue(await finished);
                                        customerRows.Remove(finished);
                                    }
                                }
                            }



                        // Drains the remaining sends in completion order, adding each result to
                        // ret2.
                        while (customerRows.Any())
                        {
                            var finished = await Task.WhenAny(customerRows);
                            ret2.AddReturnedValue(await finished);
                            customerRows.Remove(finished);
                        }

                        ret2.AddReturnedValue(await Task.WhenAll(customerRows));

                        var results = ret2;
                        return results;
                    }

                    #endregion Send To SignalR Hub
                }


                return ret2;

            }
            catch (OperationCanceledException exception)
            {
                #region Catch

                // Cancellation is recorded in the result without logging.
                ret2.AddReturnedValue(exception);

                #endregion Catch

            }
            catch (Exception exception)
            {
                #region Catch

                Log.Error(exception, $"Line:{failCounter}");

                ret2.AddReturnedValue(exception);

                #endregion Catch

            }
            finally
            {
                #region Finally

                // Releases only when the wait above succeeded, so a cancelled wait does not free a
                // slot held by another run.
                if (semaphoreHasBeenTaken)
                {
                    _resendToServerSemaphore.Release();
                }

                if (sender != null)
                {
                    // Also runs on the early returns, so the sender's final status follows
                    // whatever ret2 holds at that point.
                    if (ret2.HasError)
                    {

                        sender.ShortMessage = "با شکست مواجه شد";
                        sender.Status = SyncStatus.Failed;
                    }
                    else
                    {

                        sender.ShortMessage = "با موفقیت انجام شد.";
                        sender.Status = SyncStatus.Success;
                    }
                }

                #endregion Finally

            }

            return ret2;
            #endregion Get Account till token is cancelled, finish semaphore & send married reset table & increase version

        }
        /// <summary>
        /// Sends this account to the server and waits for its save response. It returns an empty
        /// result at once when the cache buffer is disabled. Cancellation and other exceptions are
        /// added to the result, not thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            #region Initial
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor("Send2ServerAsync");
            #endregion Initial
            try
            {
                if (!ClsCache.GetCache(ContextGuid).BufferEnable)
                {
                    return ret;
                }
                // Cancels the previous send of this instance before starting a new one; only the
                // latest call keeps a live token.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                var cancellationToken = _sendToken.Token;
                #region Semaphore


                // Guards the instance semaphore with both the caller's token and the fresh send
                // token; dis.Token is what the steps below check and give to the waiter.
                using var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "AccountBusiness/Send2ServerAsync", 60000, token, cancellationToken);
                #endregion Semaphore


                #region Prepare Packet
                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // Maps this instance into a one-item WebAccount list, from which the save request
                // packets are built.
                var webAccount = new List<WebAccount>
                {
                    await AccountMapper.Instance.MapAsync(ContextGuid, this, new WebAccount(), "", token)
                };

                var paks = WebAccount.GenerateSaveRequest(webAccount,0);
                #endregion Prepare Packet

                if (dis.Token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                #region Send
                // The waiter is created before SendData is started, so it is already in place when
                // the packet goes out. SendData is not awaited, and its outcome is not observed
                // here; the answer comes only through the waiter.
                using (var waiter = new AccountWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 300000))
                {
                    // ReSharper disable once MethodSupportsCancellation
                    Task.Run(() => ClsCache.GetCache(ContextGuid).SendData(paks, priority), token);
                    var saveResult = await waiter.WaitForSaveResponse("AccountWaiter");
                    ret.AddReturnedValue(saveResult);

                    // Only a successful response with a value is recorded; SetSaveResultAsync is
                    // given no tranName, so it runs in its own transaction.
                    if (!ret.HasError && saveResult?.value != null)
                    {
                        ret.AddReturnedValue(await SetSaveResultAsync(saveResult.value, token));
                    }
                }

                #endregion Send
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex, "");

            }
            catch (Exception exception)
            {
                #region Catch

                Log.Error(exception, "");
                ret.AddReturnedValue(exception);

                #endregion Catch

            }

            return ret;

        }
        /// <summary>
        /// With isLoadDefMoein set and at least one account found, appends a summary row with
        /// MoeinGuid Guid.Empty and MoeinCode 0 that holds the sum over all moeins of the tafsil. A
        /// null or empty result is returned unchanged.
        /// </summary>
        public static async Task<IEnumerable<AccountTableViewModel>> GetAllAsync(string contextGuid, Guid tafsilGuid, bool isLoadDefMoein = false, bool? status = true, string tranName = "", CancellationToken token = new CancellationToken())
        {
            try
            {
                #region Get Account
                var accounts = await ClsCache.GetCache(contextGuid).CacheRepository.Account.GetAllAsync(tafsilGuid, status, tranName, token);
                #endregion Get Account

                #region If Exist
                if (!isLoadDefMoein || accounts == null || !accounts.Any()) return accounts;
                var _lst = accounts.ToList();
                // A null moein list makes the sum cover every moein of this tafsil, which the
                // summary row reports.
                var sum = await GetAccountSumAsync(contextGuid, null, tafsilGuid, status, tranName, token);
                _lst.Add(new AccountTableViewModel
                {
                    Account = sum,
                    MoeinCode = 0,
                    MoeinGuid = Guid.Empty,
                    MoeinName = "[کلیه حساب های معین]"
                });
                return _lst;
                #endregion If Exist
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }
        /// <summary>
        /// Guid.Empty returns null without touching the repository.
        /// </summary>
        public static Task<AccountBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            if (guid != Guid.Empty)
                return ClsCache.GetCache(contextGuid).CacheRepository.Account.GetFromDatabaseAsync(guid, token, tranName);
            return Task.FromResult<AccountBusiness>(null);

        }
        /// <summary>
        /// Saves this account and its balance bytes. If the moein or the tafsil cannot be found it
        /// logs and returns an empty result, so the caller sees no error and nothing is saved.
        /// Otherwise it guards the shared database semaphore, opens a transaction when no tranName
        /// is given, stamps Modified, saves the account and then the balance. On success it may
        /// send to the server.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetAccountAsync(EnSystem system, byte[] gardesh, bool sendToServer, Priority priority = Priority.Normal, bool awaitOnSemaphore = true, bool await4Send = false, short tryCount = 10, string tranName = "", CancellationToken token = new CancellationToken())
        {
            var monitorWatch = Stopwatch.StartNew();
            #region Semaphore Area

            #region Initial
            var ret = new ReturnedSaveFuncInfo();
            var autoCommitTran = string.IsNullOrEmpty(tranName);
            if (autoCommitTran) tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            #endregion Initial


            try
            {
                #region Check Hesab
                if (await MoeinBusiness.GetAsync(ContextGuid, MoeinGuid, "", token) == null)
                {
                    Log.Error("یک اکانت آمده که دسترسی به معین اش احتمالا وجود مداره!");
                    return ret;
                }
                if (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Non, TafsilGuid, "", default) == null)
                {
                    Log.Error("یک اکانت آمده که دسترسی به تفصیل اش احتمالا وجود نداره!");
                    return ret;
                }
                #endregion  Check Hesab


                // Sending is dropped when the buffer is disabled or the change came from
                // AccQualaria.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable &&
                               system != EnSystem.AccQualaria;

                // The semaphore and the checks before it run before any transaction, so an early
                // return here leaves nothing to settle.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "AccountBusiness/SetAccountAsync", 60000, token);
                #region Check token
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                #endregion Check token

                #region Transaction

                if (autoCommitTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName: tranName));
                #endregion Transaction


                // Set even when BeginTransactionAsync reported an error, so finally still settles
                // the named transaction; the HasError check right after stops further work.
                transactionHasBeenCreated = true;
                if (ret.HasError)
                {
                    return ret;
                }

                #region Set Time
                // Stamped before saving so the stored row carries the write time, in local time.
                Modified = DateTime.Now;
                #endregion Set Time

                #region Update Database Related

                #region Save Account
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Account.SetAccountAsync(this, tryCount, tranName, token));
                #endregion Save Account
                // The balance is saved only after the account row succeeds, and inside the same
                // transaction.
                if (ret.HasError)
                {
                    return ret;
                }
                #region Save Ballance
                ret.AddReturnedValue(
                    await ClsCache.GetCache(ContextGuid).CacheRepository.Account.SaveBallanceAsync(MoeinGuid, TafsilGuid, gardesh, tranName, token));
                #endregion Save Ballance
                #endregion Update Database Related

            }
            catch (Exception exception)
            {
                #region Catch

                Log.Error(exception, "");
                ret.AddReturnedValue(exception);

                #endregion Catch
            }
            finally
            {
                #region Transaction Destiny

                // With a tranName from the caller nothing is committed here and no event is
                // raised; the caller's transaction decides.
                if (autoCommitTran & transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));

                    #region Raise Event

                    if (!ret.HasError)
                    {
                        // The event is raised only after a successful commit, so handlers never
                        // see a change that was rolled back.
                        RaiseAccountChangedEvent();
                    }

                    #endregion Raise Event
                }


                #endregion Transaction Destiny

                #region Multi Client

                // Requiring transactionHasBeenCreated means the early returns before the guard,
                // such as a missing moein or tafsil, never send.
                if (!ret.HasError && transactionHasBeenCreated && sendToServer && system != EnSystem.AccQualaria)
                {


                    // With await4Send the send result is folded into ret; otherwise the send runs
                    // in the background and its result is discarded.
                    if (await4Send)
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    else
                    {

                        // ReSharper disable once MethodSupportsCancellation
                        Task.Run(() => Send2ServerAsync(token, system, priority));
                    }

                }

                #endregion Multi Client
            }
            #endregion Semaphore Area

            return ret;
        }
        /// <summary>
        /// Same flow as SetAccountAsync but without the moein and tafsil checks and without balance
        /// bytes; the repository's BallanceAccountAsync does the write. Any error in an earlier
        /// step leaves ret.HasError set, which blocks the event and the send.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> BallanceAccountAsync(EnSystem system, bool sendToServer, Priority priority = Priority.Normal, bool awaitOnSemaphore = true, bool await4Send = false, short tryCount = 10, string tranName = "", CancellationToken token = new CancellationToken())
        {
            var monitorWatch = Stopwatch.StartNew();
            #region Semaphore Area

            #region Initial
            var ret = new ReturnedSaveFuncInfo();
            var autoCommitTran = string.IsNullOrEmpty(tranName);
            if (autoCommitTran) tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            #endregion Initial


            try
            {
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable &&
                               system != EnSystem.AccQualaria;

                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "AccountBusiness/BallanceAccountAsync", 60000, token);
                #region Check token
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                #endregion Check token

                #region Transaction

                if (autoCommitTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName: tranName));
                #endregion Transaction


                transactionHasBeenCreated = true;
                if (ret.HasError)
                {
                    return ret;
                }

                #region Set Time
                Modified = DateTime.Now;
                #endregion Set Time

                #region Update Database Related

                #region Save Account
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Account.BallanceAccountAsync(this, tryCount, tranName, token));
                #endregion Save Account

                #endregion Update Database Related

            }
            catch (Exception exception)
            {
                #region Catch

                Log.Error(exception, "");
                ret.AddReturnedValue(exception);

                #endregion Catch
            }
            finally
            {
                #region Transaction Destiny

                if (autoCommitTran & transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));

                    #region Raise Event

                    if (!ret.HasError)
                    {
                        RaiseAccountChangedEvent();
                    }

                    #endregion Raise Event
                }


                #endregion Transaction Destiny

                #region Multi Client

                if (!ret.HasError && sendToServer && system != EnSystem.AccQualaria)
                {


                    if (await4Send)
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    else
                    {

                        // ReSharper disable once MethodSupportsCancellation
                        Task.Run(() => Send2ServerAsync(token, system, priority));
                    }

                }

                #endregion Multi Client
            }
            #endregion Semaphore Area

            return ret;
        }
        /// <summary>
        /// Tells Tafsil subscribers about the change, and only when a handler is attached: first
        /// AccountChanged with the tafsil guid, then AccountSaved. Exceptions are logged and
        /// swallowed, so a failing handler cannot fail a save whose transaction is already settled.
        /// </summary>
        private void RaiseAccountChangedEvent()
        {
            try
            {
                #region Raise Event
                var eventAggregator = ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.Tafsil;
                if (eventAggregator.HasEventHandler)
                {
                    eventAggregator.RaiseAccountChanged(this, TafsilGuid);
                    eventAggregator.RaiseAccountSaved(this, System.EventArgs.Empty);
                }

                #endregion Raise Event
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }
        /// <summary>
        /// Returns the moein guids of the tafsil's active accounts whose kol group is neither
        /// TarafHesabEntezami nor HesabEntezami. It returns null when there are no accounts and an
        /// empty list when every account is filtered out or its moein is not found.
        /// </summary>
        public static async Task<List<Guid>> GetCustomerDefaultMoeinGuidsAsync(string contextGuid, Guid tafsilGuid, CancellationToken token = new CancellationToken(), string tranName = "")
        {
            try
            {
                var accounts = await GetAllAsync(contextGuid, tafsilGuid, false, true, tranName, token);
                if (accounts == null || !accounts.Any()) return null;
                var listMoeinGuid = new List<Guid>();
                foreach (var account in accounts)
                {
                    var moein = await MoeinBusiness.GetAsync(contextGuid, account.MoeinGuid, "", token);
                    if (moein == null) continue;
                    var kol = await moein.GetKolAsync(token, tranName);
                    if (kol.GroupGuid != ParentDefaults.HesabGroupGuids.TarafHesabEntezami && kol.GroupGuid != ParentDefaults.HesabGroupGuids.HesabEntezami) listMoeinGuid.Add(account.MoeinGuid);
                }
                return listMoeinGuid;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
                throw;
            }
        }

        /// <summary>
        /// Overload with the tafsil first and a moein list, forwarded to the matching repository
        /// method.
        /// </summary>
        public static Task<decimal> GetAccountSumAsync(string contextGuid, Guid tafsilGuid, List<Guid> moeinGuids,
            string tranName, CancellationToken token)
        {
            return ClsCache
                .GetCache(contextGuid).CacheRepository.Account.GetAccountSumAsync(tafsilGuid, moeinGuids, tranName, token);
        }

        /// <summary>
        /// Saves a batch of web accounts in its own transaction, since tranName is always empty
        /// here. If the batch fails, the transaction is settled with rollback and the batch is
        /// split in two halves, each saved by a recursive call in its own transaction, until single
        /// accounts fall back to SaveWebAccountAsync. Example: five accounts that fail split into 2
        /// and 3, and the 3 that fail split into 1 and 2.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, List<WebAccount> accounts, EnSystem signalR, CancellationToken token, bool awaitOnSemaphore = true)
        {
            #region Semaphore Area

            #region initial

            var tranName = "";
            var ret = new ReturnedSaveFuncInfo();
            var autoCommitTran = string.IsNullOrEmpty(tranName);
            if (autoCommitTran) tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            #endregion initial

            try
            {
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "AccountBusiness/SetAccountAsync", 60000, token);

                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }

                #region Transaction With No Action
                if (autoCommitTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager
                        .BeginTransactionAsync(tranName: tranName));
                #endregion Transaction With No Action
                transactionHasBeenCreated = true;

                #region Check Transaction Has Created or Not
                if (ret.HasError)
                {
                    return ret;
                }

                #endregion Check Transaction Has Created or Not

                #region Save
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.Account.SaveRangeAsync(accounts, tranName, token));
                #endregion Save

            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception exception)
            {
                #region Catch

                Log.Error(exception, "");
                ret.AddReturnedValue(exception);

                #endregion Catch
            }
            finally
            {
                #region Destiny
                if (autoCommitTran & transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
                    // For a single account the result is replaced by SaveWebAccountAsync's, so the
                    // batch error is not kept.
                    if (ret.HasError && accounts.Count() == 1)
                    {
                        ret = await SaveWebAccountAsync(contextGuid, accounts.Single(), EnSystem.SignalR, token);
                    }
                    else if (ret.HasError && accounts.Count() > 1)
                    {
                        // The result is reset, so the caller gets the combined results of the two
                        // halves instead of the failed batch's error.
                        ret = new ReturnedSaveFuncInfo();
                        var t = new List<Task<ReturnedSaveFuncInfo>>();
                        var lst = new List<WebAccount>();
                        var array = accounts.ToArray();
                        // Integer division puts the smaller half first: with 5 accounts the first
                        // half takes 2 and the rest takes 3.
                        for (var i = 0; i < accounts.Count() / 2; i++)
                        {
                            lst.Add(array[i]);
                        }
                        t.Add(SaveRangeAsync(contextGuid, lst, signalR, token, awaitOnSemaphore));
                        // Both halves are started before either is awaited, and each one waits on
                        // the shared database semaphore in its own call.
                        t.Add(SaveRangeAsync(contextGuid, accounts.Except(lst).ToList(), signalR, token, awaitOnSemaphore));
                        ret.AddReturnedValue(await Task.WhenAll(t));
                    }

                }

                #endregion Destiny
            }
            #endregion Semaphore Area

            return ret;
        }
        /// <summary>
        /// Saves one web account on its own when a batch containing it failed. It logs the account
        /// as JSON at error level, always opens its own transaction, maps the web account onto a
        /// new AccountBusiness for the context and saves it. It does not take the database
        /// semaphore.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveWebAccountAsync(string contextGuid, WebAccount webAccount, EnSystem system, CancellationToken token)
        {
            #region Semaphore Area
            #region initial

            var tranName = "";
            var ret = new ReturnedSaveFuncInfo();
            var autoCommitTran = string.IsNullOrEmpty(tranName);
            if (autoCommitTran) tranName = Guid.NewGuid().ToString();
            var transactionHasBeenCreated = false;
            #endregion initial

            try
            {
                Log.Error("خطا در ذخیره سازی حساب ها داشتم به یک تک حساب رسیدیم که این بنده خدا باشه:\r\n" + webAccount.ToStringJson());
                if (autoCommitTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager
                        .BeginTransactionAsync(tranName: tranName));
                transactionHasBeenCreated = true;
                if (ret.HasError)
                {
                    return ret;
                }
                var job = await AccountMapper.Instance.MapAsync(contextGuid, webAccount, new AccountBusiness(contextGuid), "", token);

                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.Account.SaveAsync(job, 1, token, tranName));

            }
            catch (Exception exception)
            {
                #region Catch

                Log.Error(exception, "");
                ret.AddReturnedValue(exception);

                #endregion Catch
            }
            finally
            {
                #region Destiny
                if (autoCommitTran & transactionHasBeenCreated)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
                #endregion Destiny
            }
            #endregion Semaphore Area

            return ret;
        }

        /// <summary>
        /// Forwards both optional filters unchanged to the repository.
        /// </summary>
        public static Task<IEnumerable<AccountBusiness>> GetAllAsync(string contextGuid, Guid? moeinGuid, Guid? tafsilGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {

            return ClsCache.GetCache(contextGuid).CacheRepository.Account.GetAllAsync(moeinGuid, tafsilGuid, status, token, tranName);
        }
        public static async Task<IEnumerable<AccountBusiness>> GetAllAsync(string contextGuid, List<Guid> tafsilGuidList, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            try
            {
                // A null or empty tafsil list returns null without querying.
                if (tafsilGuidList?.Any() != true)
                    return null;
                return await ClsCache.GetCache(contextGuid).CacheRepository.Account.GetAllAsync(tafsilGuidList, status, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }

        #endregion Method
    }
}
