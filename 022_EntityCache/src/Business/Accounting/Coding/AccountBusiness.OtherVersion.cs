/*
 * Keeps one account balance per pair of a moein and a tafsil in the local cache database, and
 * sends changed balances to the server. Saves such as SetAccountAsync, BallanceAccountAsync and
 * SaveRangeAsync each open their own transaction when no transaction name is given, write through
 * the cache repository, and then commit or roll back through ClsCache.TransactionDestiny. After a
 * successful save, they raise the tafsil account events and may call Send2ServerAsync.
 * Send2ServerAsync maps the instance to a WebAccount, queues it, waits for the server's save
 * response and writes that response back with SetSaveResultAsync. ResendNotSentsAsync runs the
 * same send, with limited parallelism, for records the repository reports as not sent. Static
 * semaphores keep writes and resends in order across all instances.
 */
#region using

using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Infrastructure;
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
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using System.Threading.Tasks;

#endregion using

namespace EntityCache.Business.Accounting.Coding
{
    public class AccountBusiness : BaseBusiness<AccountBusiness>, IAccount, ISyncFromClient2Server<AccountBusiness>
    {
        #region Fields

        /// <summary>
        /// Static, so only one ResendNotSentsAsync run can be active at a time across all instances
        /// and contexts; a second call waits here until the first releases it in its finally block.
        /// </summary>
        private static readonly SemaphoreSlim _resendToServerSemaphore = new(1, 1);
        /// <summary>
        /// Static, and shared by SetAccountAsync, BallanceAccountAsync and SaveRangeAsync, so their
        /// repository writes go one at a time through GaurdAsync.
        /// </summary>
        private static readonly SemaphoreSlim _databaseSemaphore = new(1, 1);
        /// <summary>
        /// Static, with an initial count of 1, so only one SetSaveResultAsync holds it at a time;
        /// the maximum of 10 only limits how far Release may raise the count.
        /// </summary>
        private static readonly SemaphoreSlim _connectionPoolSemaphore = new SemaphoreSlim(1, 10);
        /// <summary>
        /// Per instance, so sends of different account objects do not block one another; only sends
        /// of the same object queue here.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Per instance; each Send2ServerAsync cancels the previous source before making a new one,
        /// so an earlier send still waiting on this object is cancelled by a newer one.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        #endregion Fields

        #region Public Properties

        /// <summary>
        /// Key of the account row; the server response waiter in Send2ServerAsync is matched on
        /// this value.
        /// </summary>
        public Guid Guid { get; set; }

        public Guid MoeinGuid { get; set; }

        public Guid TafsilGuid { get; set; }

        /// <summary>
        /// Balance amount; in ResendNotSentsAsync the related tafsil gets its Account from
        /// GetAccountSumAsync before it is sent.
        /// </summary>
        public decimal Account { get; set; }

        public bool Status { get; set; }

        public DateTime Modified { get; set; }

        public override string ContextGuid { get; set; }

        /// <summary>
        /// Resolved from the cache on every access, so it follows whatever database manager the
        /// context holds at that moment.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        /// <summary>
        /// ResendNotSentsAsync skips records whose stored status is Delivered or DeliveredForce.
        /// </summary>
        public ServerStatusForClient ServerStatus { get; set; }

        public DateTime? DeliveryDate { get; set; }

        public int DeliveryId { get; set; }

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Every cache and repository lookup in the instance methods goes through this context key.
        /// </summary>
        public AccountBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// مانده حساب را برمیگرداند
        /// در واقع مانده های بدهکار و بستانکار را از همدیگر کم می کند
        /// </summary>
        /// <param name="moeinGuid">اگر انتخاب نشود همه معین ها را در بر می گیرد</param>
        /// <param name="tafsilGuid">اگر انتخاب نشود همه تفصیلی ها را در بر می گیرد</param>
        /// <param name="status">console no need for that</param>
        public static Task<decimal> GetAccountSumAsync(string contextGuid, Guid? moeinGuid, Guid tafsilGuid, bool? status = true, string tranName = "", CancellationToken token = default)
        {
            // Chooses between the list overload with one moein and the same overload with a null
            // moein list. Example: moeinGuid null or Guid.Empty gives (null, [tafsilGuid]), so the
            // sum spans every moein of that tafsil.
            try
            {
                if ((moeinGuid ?? Guid.Empty) != Guid.Empty)
                {
                    return GetAccountSumAsync(contextGuid, new List<Guid> { moeinGuid.Value }, new List<Guid> { tafsilGuid }, status, tranName, token);
                }
                return GetAccountSumAsync(contextGuid, null, new List<Guid> { tafsilGuid }, status, tranName, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Passes straight to the repository; the balance comes back as a byte array inside the
        /// returned info.
        /// </summary>
        public static Task<ReturnedSaveFuncInfoWithValue<byte[]>> GetBallanceAsync(string contextGuid, Guid moeinGuid, Guid tafsilGuid, string tranName = "", CancellationToken token = default)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Account.GetBallanceAsync(moeinGuid, tafsilGuid, tranName, token);
        }

        /// <summary>
        /// Both lists go to the repository unchanged, so the meaning of a null list is decided
        /// there.
        /// </summary>
        public static Task<decimal> GetAccountSumAsync(string contextGuid, List<Guid> moeinGuidList, List<Guid> tafsilGuidList, bool? status = true, string tranName = "", CancellationToken token = default)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Account.GetAccountSumAsync(moeinGuidList, tafsilGuidList, status, tranName, token);
        }

        /// <summary>
        /// Returns the account repository of this instance's context, used by the base class for
        /// delivery editing.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.Account;
        }

        /// <summary>
        /// An empty tranName means this method owns the transaction. It begins one under a fresh
        /// Guid name and, in finally, commits or rolls back through TransactionDestiny according to
        /// ret.HasError. When a name is passed, the caller's transaction is used and left open.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            var semaphoreHasBeenTaken = false;
            try
            {
                // Taken before the transaction starts and released only after TransactionDestiny,
                // so the whole begin, write and end sequence runs under the semaphore.
                await _connectionPoolSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Information);
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Account.SetSaveResult(item, token, tryCount, tranName), ReturnedState.Information);
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex, "");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError), ReturnedState.Information);
                }
                // The flag keeps Release from running when WaitAsync never completed, which would
                // raise the semaphore count without a matching wait.
                if (semaphoreHasBeenTaken) _connectionPoolSemaphore.Release();
            }

            return ret;
        }

        /// <summary>
        /// Instance entry point for the sync interface; it always resends for the Acc system with
        /// the given parallel limit.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName = "", short maxparalelTask = 20)
        {
            return ResendNotSentsAsync(contextGuid, EnSystem.Acc, token, tranName, maxparalelTask);
        }

        /// <summary>
        /// Resends every account the repository reports as not sent. For each record it also
        /// recomputes and sends the linked tafsil's total, keeping at most about maxParalelTask
        /// sends pending. Results of all sends are merged into the returned info, and the progress
        /// view model, when present, shows start, count and final outcome.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid, EnSystem system, CancellationToken token = default, string tranName = "", short maxParalelTask = 10)
        {
            using var moni = new JaegerMonitor(nameof(ResendNotSentsAsync));
            // Progress marker written into the error log line, showing how far the method got
            // before an exception.
            var __line__ = 0;
            var returned = new ReturnedSaveFuncInfo();
            var semophoreTaken = false;
            var progressVM = ClsCache.GetCache(contextGuid)?.SendData2ServerInstance?.Account;
            try
            {
                // Runs only when the cache source is server; any other source returns an empty
                // result with no error and without taking the semaphore.
                if (ClsCache.GetCache(contextGuid).Source != ENSource.server)
                {
                    return returned;
                }

                // Waiting honours the token; if cancellation comes first, semophoreTaken stays
                // false and finally does not release.
                await _resendToServerSemaphore.WaitAsync(token);
                semophoreTaken = true;
                if (progressVM != null)
                {
                    progressVM.ShortMessage = "در حال ارسال مانده حساب ها"; progressVM.Status = SyncStatus.Starting; progressVM.FinalStatus = returned; progressVM.Group = SyncPart.RetrySyncData;
                }
                if (token.IsCancellationRequested) return returned.AddErrorTokenIsCancelled();
                // A missing buffer cancellation token is treated as the cache being offline, and
                // the run ends with an error.
                if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                {
                    return returned.AddError(EnSystem.Acc, "کش آنلاین نیست!!");
                }

                __line__ = 5;
                if (token.IsCancellationRequested) return returned.AddErrorTokenIsCancelled();
                // A null list from the repository becomes an empty list, so the count and the
                // empty check below need no null handling.
                var notSents = await ClsCache.GetCache(contextGuid).CacheRepository.Account.GetAllNotSentAsync(token: token, tranName: tranName) ?? new List<Guid>();
                if (progressVM != null)
                    progressVM.TotalCount = notSents?.Count ?? 0;
                __line__ = 6;
                if (token.IsCancellationRequested) return returned.AddErrorTokenIsCancelled();
                if (notSents == null || !notSents.Any()) return returned;
                var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                int count = 0;
                if (notSents != null && notSents.Any())
                    foreach (var item in notSents)
                    {
                        if (token.IsCancellationRequested) return returned.AddErrorTokenIsCancelled();
                        count++;
                        if (token.IsCancellationRequested) return returned.AddErrorTokenIsCancelled();
                        // Each record is loaded again from the database; a record that has
                        // vanished meanwhile is skipped without a result entry.
                        var obj = await AccountBusiness.GetFromDatabaseAsync(contextGuid, item, token, tranName);
                        if (obj == null) continue;
                        if (progressVM != null)
                            progressVM.Count = count;
                        // The stored status may already be delivered by the time it is loaded, so
                        // the record is only noted as information and not sent again.
                        if (obj.ServerStatus == ServerStatusForClient.Delivered || obj.ServerStatus == ServerStatusForClient.DeliveredForce)
                        {
                            returned.AddInformation("current status on database is delivered!\r\n" +
                                "EntityType: Account \r\n" +
                                $"EntityGuid:{obj?.Guid}");
                            continue;
                        }
                        var tafsil = await TafsilBusiness.GetAsync(contextGuid, EnSystem.Acc, obj.TafsilGuid, tranName, token);
                        if (tafsil != null)
                        {
                            // The moein used for the tafsil total depends on the tafsil's type:
                            // CLSMoein7 for firstName_lastName, CLSMoein4 for company. Any other
                            // type leaves tcoding null, so GetAccountSumAsync sums across all
                            // moeins.
                            Guid? tcoding = null;
                            decimal myAcc = 0;
                            if (tafsil.HType == HesabType.firstName_lastName)
                                tcoding = ParentDefaults.MoeinCoding.CLSMoein7;
                            else if (tafsil.HType == HesabType.company)
                                tcoding = ParentDefaults.MoeinCoding.CLSMoein4;
                            myAcc = await AccountBusiness.GetAccountSumAsync(contextGuid, tcoding, tafsil.Guid, true, tranName, token);
                            tafsil.Account = myAcc;

                            // The tafsil send is queued before the account's own send, so both
                            // travel in the same batch of pending tasks.
                            tasks.Add(Task.Run(() => tafsil.Send2ServerAsync(token, EnSystem.WEB, Priority.Normal), token));
                        }
                        tasks.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.WEB, Priority.Normal), token));
                        // Throttle: once the pending list reaches the limit, one finished task is
                        // awaited, merged and removed before the next record. Example: with the
                        // limit 10 and 9 pending, a record with a tafsil adds two, making 11; one
                        // is removed, leaving 10.
                        if (tasks.Count >= maxParalelTask)
                        {
                            var finishedTaskInTask = await Task.WhenAny(tasks);
                            var taskResult = await finishedTaskInTask;
                            returned.AddReturnedValue(taskResult);
                            tasks.Remove(finishedTaskInTask);
                        }
                    }
                // Drains the tasks still pending after the loop, merging each result in completion
                // order.
                while (tasks.Any())
                {
                    var finishedTask = await Task.WhenAny(tasks);
                    var taskResult = await finishedTask;
                    returned.AddReturnedValue(taskResult);
                    tasks.Remove(finishedTask);
                }
                var wrapedTask = await Task.WhenAll(tasks);
                returned.AddReturnedValue(wrapedTask);
            }
            catch (OperationCanceledException ex)
            {
                returned.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                Log.Error(ex, $"Line:{__line__}");
                returned.AddReturnedValue(ex);
            }
            finally
            {
                // Released before the progress view model is updated, so another resend may start
                // while the final message is being set.
                if (semophoreTaken) _resendToServerSemaphore.Release();
                var vm = progressVM;
                if (vm != null)
                {
                    if (returned.HasError)
                    { vm.ShortMessage = "با شکست مواجه شد"; vm.Status = SyncStatus.Failed; }
                    else
                    { vm.ShortMessage = "با موفقیت انجام شد."; vm.Status = SyncStatus.Success; }
                }
            }
            return returned;
        }

        /// <summary>
        /// Sends this account to the server and waits for its save response. Nothing is sent, and
        /// an empty result is returned, when the cache buffer is disabled. The caller's token and
        /// this instance's dedicated token are both passed to GaurdAsync, with a 60000 timeout on
        /// the per instance semaphore.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            var ret = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor(nameof(Send2ServerAsync));
            if (!ClsCache.GetCache(ContextGuid).BufferEnable) return ret;
            // Cancels any send of this same object that is still waiting, then makes a fresh
            // source for this call.
            _sendToken?.Cancel();
            _sendToken = new CancellationTokenSource();
            var dedicatedToken = _sendToken.Token;
            using var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, "AccountBusiness/Send2ServerAsync", 60000, token, dedicatedToken);
            try
            {
                if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();

                var pakageList = new List<WebAccount>();
                // Only this one account is packed, and GenerateSaveRequest turns the list into the
                // packets handed to SendData.
                pakageList.Add(await AccountMapper.Instance.MapAsync(ContextGuid, this, new WebAccount(), token: token));
                var paks = PacketParser.Entities.WebAccount.GenerateSaveRequest(pakageList, 0);
                if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                // The waiter, keyed on this account's Guid, is created before the send task is
                // started. It is disposed when the method returns.
                using var waiter = new AccountWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token);
                // SendData runs without being awaited; the result of the send comes only through
                // the waiter below.
                _ = Task.Run(() =>
                {
                    return ClsCache.GetCache(ContextGuid).SendData(paks, priority);
                }, token);
                var returned = await (waiter as WaiterBase).WaitForSaveResponse("AccountWaiter");
                ret.AddReturnedValue(returned);
                // The response is written back locally only when the waiter reported no error and
                // returned a value.
                if (ret.HasError == false)
                {
                    if (returned?.value != null)
                        ret.AddReturnedValue(await (this.SetSaveResultAsync(returned.value, token)));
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
        /// With isLoadDefMoein set and at least one row, a synthetic row is appended. It has
        /// MoeinGuid Guid.Empty and MoeinCode 0, and its Account is the tafsil's sum over all
        /// moeins. A null or empty result is returned as is, without that row.
        /// </summary>
        public static async Task<IEnumerable<AccountTableViewModel>> GetAllAsync(string contextGuid, Guid tafsilGuid, bool isLoadDefMoein = false, bool? status = true, string tranName = "", CancellationToken token = default)
        {
            try
            {
                var all = await ClsCache.GetCache(contextGuid).CacheRepository.Account.GetAllAsync(tafsilGuid, status, tranName, token);
                if (!isLoadDefMoein || all == null || !all.Any()) return all;
                var _lst = all.ToList();
                var accMoin = await AccountBusiness.GetAccountSumAsync(contextGuid, null, tafsilGuid, status, tranName, token);
                _lst.Add(new AccountTableViewModel
                {
                    Account = accMoin,
                    MoeinCode = 0,
                    MoeinGuid = Guid.Empty,
                    MoeinName = "[کلیه حساب های معین]"
                });
                return _lst;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Guid.Empty returns null without a database query; ResendNotSentsAsync skips null
        /// results.
        /// </summary>
        public static Task<AccountBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            if (guid != Guid.Empty)
                return ClsCache.GetCache(contextGuid).CacheRepository.Account.GetFromDatabaseAsync(guid, token, tranName);
            return Task.FromResult<AccountBusiness>(null);
        }

        /// <summary>
        /// Saves this account and its turnover bytes (gardesh) as one unit. Before anything is
        /// written, the moein and the tafsil must exist; when either is missing, the method logs
        /// and returns an empty result with no error. The result is saved in an owned or a caller's
        /// transaction, and the account may then be sent to the server.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetAccountAsync(EnSystem system, byte[] gardesh, bool sendToServer, Priority priority = Priority.Normal, bool awaitOnSemaphore = true, bool await4Send = false, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            var st = Stopwatch.StartNew();
            var ret = new ReturnedSaveFuncInfo();
            var autoCommitTran = string.IsNullOrEmpty(tranName);
            if (autoCommitTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            bool transactionHasBeenCreated = false;
            try
            {
                if (await MoeinBusiness.GetAsync(ContextGuid, MoeinGuid, "", token) == null)
                {
                    Log.Error("یک اکانت آمده که دسترسی به معین اش احتمالا وجود مداره!");
                    return ret;
                }
                if (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, TafsilGuid) == null)
                {
                    Log.Error("یک اکانت آمده که دسترسی به تفصیل اش احتمالا وجود نداره!");
                    return ret;
                }

                // Sending is narrowed here: it needs the caller's flag, an enabled cache buffer
                // and a system other than ONLINE.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable && system != EnSystem.ONLINE;
                // awaitOnSemaphore is handed to GaurdAsync with a 60000 timeout; cancellation
                // shows up through dis.Token and is checked next.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "AccountBusiness/SetAccountAsync", 60000, token);
                if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                if (autoCommitTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                // Set even when the caller owns the transaction. In finally it then means the
                // guard was passed, which the send condition depends on.
                transactionHasBeenCreated = true;
                if (ret.HasError) return ret;
                Modified = DateTime.Now;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Account.SetAccountAsync(this, tryCount, tranName, token));
                if (ret.HasError) return ret;
                // The balance bytes are saved only after the account row succeeded, and within the
                // same transaction, so a failure in either step rolls back both when the
                // transaction is owned.
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Account.SaveBallanceAsync(this.MoeinGuid, this.TafsilGuid, gardesh, tranName, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The event is raised only after an owned transaction commits; with a caller's
                // transaction, neither the commit nor the event happens here.
                if (autoCommitTran & transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                    if (!ret.HasError)
                    {
                        RaiseAccountChangedEvent();
                    }
                }

                // Early returns before the guard leave transactionHasBeenCreated false, so an
                // account with a missing moein or tafsil is never sent.
                if (ret.HasError == false && transactionHasBeenCreated && sendToServer && system != EnSystem.ONLINE)
                {
                    // With await4Send the send result is merged into ret; otherwise the send runs
                    // in the background and its result is dropped.
                    if (await4Send)
                    {
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    }
                    else
                    {
                        _ = Task.Run(() =>
                        {
                            return Send2ServerAsync(token, system, priority);
                        });
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Same transaction, guard and send flow as SetAccountAsync, but it writes through the
        /// repository's BallanceAccountAsync and saves no turnover bytes. It does not check that
        /// the moein and tafsil exist.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> BallanceAccountAsync(EnSystem system, bool sendToServer, Priority priority = Priority.Normal, bool awaitOnSemaphore = true, bool await4Send = false, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            var st = Stopwatch.StartNew();
            var ret = new ReturnedSaveFuncInfo();
            var autoCommitTran = string.IsNullOrEmpty(tranName);
            if (autoCommitTran)
            {
                tranName = Guid.NewGuid().ToString();
            }

            bool transactionHasBeenCreated = false;
            try
            {
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable && system != EnSystem.ONLINE;
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "AccountBusiness/BallanceAccountAsync", 60000, token);
                if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                if (autoCommitTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;
                if (ret.HasError) return ret;
                Modified = DateTime.Now;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.Account.BallanceAccountAsync(this, tryCount, tranName, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                if (autoCommitTran & transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                    if (!ret.HasError)
                    {
                        RaiseAccountChangedEvent();
                    }
                }

                // Unlike SetAccountAsync, the send depends only on no error and the narrowed send
                // flag, without the transaction flag.
                if (ret.HasError == false && sendToServer && system != EnSystem.ONLINE)
                {
                    if (await4Send)
                    {
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    }
                    else
                    {
                        _ = Task.Run(() =>
                        {
                            return Send2ServerAsync(token, system, priority);
                        });
                    }
                }
            }
            return ret;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Raises the tafsil's account changed and account saved events only when handlers are
        /// attached. Exceptions are logged and swallowed, so they never alter a save result that
        /// was already committed.
        /// </summary>
        private void RaiseAccountChangedEvent()
        {
            try
            {
                var tafsilEvents = ClsCache.GetCache(ContextGuid).BusinessAggregator.Events.Tafsil;
                if (tafsilEvents.HasEventHandler)
                {
                    tafsilEvents.RaiseAccountChanged(this, this.TafsilGuid);
                    tafsilEvents.RaiseAccountSaved(this, EventArgs.Empty);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// لیستی از معین هایی که به عنوان معین پیش فرض مشتریان در پایه گذاری حساب ها لحاظ می شوند را
        /// به ما برمیگرداند
        /// </summary>
        public async static Task<List<Guid>> GetCustomerDefaultMoeinGuidsAsync(string contextGuid, Guid tafsilGuid, CancellationToken token = default, string tranName = "")
        {
            try
            {
                var accountList = await GetAllAsync(contextGuid, tafsilGuid, false, true, tranName, token);
                if (accountList == null || !accountList.Any()) return null;
                var listMoeinGuid = new List<Guid>();
                foreach (var account in accountList)
                {
                    var moein = await MoeinBusiness.GetAsync(contextGuid, account.MoeinGuid, "", token);
                    if (moein == null) continue;
                    var kol = await moein.GetKolAsync(token, tranName);
                    if (kol.GroupGuid != ParentDefaults.HesabGroupGuids.TarafHesabEntezami &&
                        kol.GroupGuid != ParentDefaults.HesabGroupGuids.HesabEntezami)
                        listMoeinGuid.Add(account.MoeinGuid);
                }
                return listMoeinGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// This overload takes the tafsil first and a moein list, and it passes no status to the
        /// repository.
        /// </summary>
        public static Task<decimal> GetAccountSumAsync(string contextGuid, Guid tafsilGuid, List<Guid> moeinGuids, string tranName, CancellationToken token)
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.Account.GetAccountSumAsync(tafsilGuid, moeinGuids, tranName, token);
        }

        /// <summary>
        /// Saves a batch of web accounts in one transaction. tranName starts empty, so the method
        /// always owns its transaction. When the commit result reports an error, the batch is
        /// retried as two halves, recursively, until single failing accounts go through
        /// SaveWebAccountAsync.
        /// </summary>
        internal static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(string contextGuid, List<WebAccount> accounts, EnSystem signalR, CancellationToken token, bool awaitOnSemaphore = true)
        {
            string tranName = "";
            var ret = new ReturnedSaveFuncInfo();
            var autoCommitTran = string.IsNullOrEmpty(tranName);
            if (autoCommitTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            bool transactionHasBeenCreated = false;
            try
            {
                // The guard lives inside the try block, so it is disposed before finally runs; the
                // recursive retries there can then take _databaseSemaphore again.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "AccountBusiness/SetAccountAsync", 60000, token);
                if (dis.Token.IsCancellationRequested) return ret.AddErrorTokenIsCancelled();
                if (autoCommitTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;
                if (ret.HasError) return ret;
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.Account.SaveRangeAsync(accounts, tranName, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            finally
            {
                if (autoCommitTran & transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));

                    // The earlier failed result is replaced, so the returned info holds only the
                    // outcome of the retries.
                    if (ret.HasError && accounts.Count() == 1)
                    {
                        ret = await SaveWebAccountAsync(contextGuid, accounts.Single(), EnSystem.WEB, token);
                    }
                    else if (ret.HasError && accounts.Count() > 1)
                    {
                        ret = new ReturnedSaveFuncInfo();
                        var tasks = new List<Task<ReturnedSaveFuncInfo>>();
                        var firstList = new List<WebAccount>();
                        var x = accounts.ToArray();
                        // The first half takes the first Count/2 items, and Except supplies the
                        // rest. Example: 5 accounts split into 2 and 3; the 3 split again into 1
                        // and 2 if they fail.
                        for (int i = 0; i < accounts.Count() / 2; i++)
                        {
                            firstList.Add(x[i]);
                        }
                        tasks.Add(SaveRangeAsync(contextGuid, firstList, signalR, token, awaitOnSemaphore));
                        tasks.Add(SaveRangeAsync(contextGuid, accounts.Except(firstList).ToList(), signalR, token, awaitOnSemaphore));
                        // Both halves start at once, but each waits on the shared database
                        // semaphore, so their writes still run one after the other.
                        ret.AddReturnedValue(await Task.WhenAll(tasks));
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Saves one web account on its own after a batch failed. It logs the account as JSON, maps
        /// it onto a new AccountBusiness of this context, and saves it in an owned transaction. It
        /// is committed or rolled back in finally.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveWebAccountAsync(string contextGuid, WebAccount webAccount, EnSystem system, CancellationToken token)
        {
            string tranName = "";
            var ret = new ReturnedSaveFuncInfo();
            var autoCommitTran = string.IsNullOrEmpty(tranName);
            if (autoCommitTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            bool transactionHasBeenCreated = false;
            try
            {
                Log.Error("خطا در ذخیره سازی حساب ها داشتم به یک تک حساب رسیدیم که این بنده خدا باشه:\r\n" + Json.ToStringJson(webAccount, false));
                var account = await AccountMapper.Instance.MapAsync(contextGuid, webAccount, new AccountBusiness(contextGuid), token: token);
                if (autoCommitTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));
                transactionHasBeenCreated = true;
                if (ret.HasError) return ret;
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.Account.SaveAsync(account, token: token, tranName: tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex, "");
            }
            finally
            {
                if (autoCommitTran & transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }

        #endregion Private Methods
    }
}
