/*
 * Holds a user account's access settings and keeps its storage and server copy in step. SaveAsync
 * validates under a process-wide semaphore, writes through the context's cache repository inside
 * its own or the caller's transaction, and then optionally sends to the server. Send2ServerAsync
 * maps the account into a packet and waits for the reply, which SetSaveResultAsync records. The
 * static members are thin lookups over the same repository, with SaveRangeAsync and GenerateLevel
 * as helpers.
 */
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers.Accounting;
using PacketParser;
using PacketParser.Access;
using PacketParser.Access.Activation;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting
{
    /// <summary>
    /// A user account (user group): its access level, its login times and, on the server, the
    /// cashiers that log in as it. ContextGuid selects the cache and database it works on.
    /// </summary>
    public class UserAccBusiness : BaseBusiness<UserAccBusiness>, IUserAcc, IDeliverableEntity
    {
        /// <summary>
        /// Static, so saves of every account in the process, across all contexts, run one at a
        /// time.
        /// </summary>
        private static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Per instance, so sends of the same account are serialized while different accounts can
        /// send in parallel.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Replaced on every send; cancelling the previous source stops an older send that is still
        /// waiting or running.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        private string _name;
        private string _description;

        #region Property
        /// <summary>
        /// Each call creates a new identity; use the other constructor to load or overwrite an
        /// existing account.
        /// </summary>
        public UserAccBusiness(string contextGuid) : this(contextGuid, Guid.NewGuid())
        {
        }

        public UserAccBusiness(string contextGuid, Guid guid)
        {
            ContextGuid = contextGuid;
            Guid = guid;
        }

        public override string ContextGuid { get; set; }
        /// <summary>
        /// Resolved on every read, so it follows ContextGuid; if no cache exists for ContextGuid,
        /// reading it throws a NullReferenceException.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid)!.AccDatabaseManager;

        public Guid Guid { get; set; }
        public Guid GetGuid() => Guid;
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;
        /// <summary>
        /// A null value is stored as "", but before any assignment the backing field is null, so
        /// the getter can return null.
        /// </summary>
        public string Name { get => _name; set => _name = value?.FixString() ?? ""; }
        public string Description { get => _description; set => _description = value?.FixString() ?? ""; }
        public AccessLevel UserAccess { get; set; } = new AccessLevel();
        public DepartmentAccessLevel DepartmentAccess { get; set; }
        /// <summary>
        /// Null by default; nothing here fills it.
        /// </summary>
        public List<Tuple<DateTime, DateTime>> UserTime { get; set; }
        public Guid? BankGuid1 { get; set; }
        public Guid? BankGuid2 { get; set; }
        public Guid? BankGuid3 { get; set; }
        public Guid? BankGuid4 { get; set; }
        public Guid? CusGuid { get; set; }
        /// <summary>
        /// The system argument is ignored, so every system gets the same customer.
        /// </summary>
        public Guid? GetCusGuid(EnSystem system) => CusGuid;
        public void SetCusGuid(Guid? cusGuid) => CusGuid = cusGuid;
        /// <summary>Customer group new customers of this user get.</summary>
        public Guid? DefaultCusGroup { get; set; }
        public Guid? DepotGuid { get; set; }
        public Guid? SandoghGuid { get; set; }
        public Guid? VisitorGuid { get; set; }
        public bool AllVisitorAccess { get; set; }
        public bool AllSandoghsAccess { get; set; }
        public bool AllDepotsAccess { get; set; }
        public bool AllBanksAccess { get; set; }
        /// <summary>
        /// Holds bit flags; GenerateLevel builds the value.
        /// </summary>
        public short LoginAccess { get; set; }

        /// <summary>
        /// Raised on the context's shared instance (BusinessAggregator.UserAccBusiness) after a user
        /// account is saved, so the open main window reloads its access.
        /// </summary>
        public event Func<object, UserAccBusiness, Task> OnUserAccessChanged;

        public ServerStatusForClient ServerStatus { get; set; }
        public DateTime? DeliveryDate { get; set; }
        public int DeliveryId { get; set; }
        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }
        #endregion

        #region Method
        /// <summary>
        /// Both checks run, so one call can report two errors; a name made only of whitespace
        /// counts as empty.
        /// </summary>
        internal ReturnedSaveFuncInfo CheckValidation(EnSystem system)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(Name?.Trim()))
            {
                ret.AddError(system, "وارد کردن نام گروه کاربری الزامی است");
            }
            if (UserAccess == null)
            {
                ret.AddError(system, "سطح دسترسی گروه کاربری مشخص نشده است");
            }
            return ret;
        }

        /// <summary>The checks SaveAsync makes, for a window that checks before it saves.</summary>
        public Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system) => Task.FromResult(CheckValidation(system));

        /// <summary>
        /// Validates and saves this account; an empty tranName opens and settles its own
        /// transaction. After a successful save it is sent to the server when asked.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(bool sendToServer = true, EnSystem system = EnSystem.None, Priority priority = Priority.Normal,
            bool awaitOnSemaphore = true, bool await4Send = false, short tryCount = 10, string tranName = "", CancellationToken token = default)
        {
            // Empty tranName means this call owns the transaction: it begins it here and settles
            // it in finally.
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            // Stays false if the guard throws or the token is cancelled, so finally never settles
            // a transaction that was not begun.
            var transactionHasBeenCreated = false;
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Sending is switched off when the context's buffer is disabled, whatever the
                // caller asked.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid)!.BufferEnable;
                // With awaitOnSemaphore the call waits for the shared semaphore, bounded by the
                // 60000 ms passed here.
                using var dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, $"{nameof(UserAccBusiness)}/{nameof(SaveAsync)}", 60000, token);
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)!.AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                // Set even when the begin returned an error; validation is then skipped by
                // HasError and finally rolls back.
                transactionHasBeenCreated = true;
                ret.AddReturnedValue(CheckValidation(system));
                if (ret.HasError)
                {
                    return ret;
                }
                // Stamped only after validation passes, so a rejected save leaves Modified
                // unchanged.
                Modified = DateTime.Now;
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)!.CacheRepository.IUserAcc.SaveAsync(this, tryCount, token, tranName));
            }
            catch (OperationCanceledException oce)
            {
                ret.AddReturnedValue(oce);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // Settles with ret.HasError, so any validation, repository or exception error
                // rolls this call's work back.
                if (autoTran && transactionHasBeenCreated)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
                // Runs after the transaction is settled, so the send reads committed data; an
                // early error or cancellation means nothing is sent.
                if (!ret.HasError && sendToServer)
                {
                    if (await4Send)
                    {
                        ret.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    }
                    else
                    {
                        // Fire-and-forget: the send's result never reaches ret and its errors are
                        // only logged inside Send2ServerAsync.
                        _ = Task.Run(() => Send2ServerAsync(token, system, priority), token);
                    }
                }
                // Raised on the shared instance from BusinessAggregator, not on this object, with
                // this account as both arguments. The returned task is discarded. It also fires
                // when sending is off, and with a caller's tranName it fires before that
                // transaction is settled.
                if (!ret.HasError)
                    _ = ClsCache.GetCache(ContextGuid)?.BusinessAggregator?.UserAccBusiness?.OnUserAccessChanged?.Invoke(this, this);
            }
            return ret;
        }

        /// <summary>
        /// Writes the server's save reply without taking _databaseSemaphore; if the begin fails,
        /// the repository call still runs and finally rolls back.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)!.AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)!.CacheRepository.IUserAcc.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }

        /// <summary>
        /// Maps this account (with its cashiers) into a save packet, sends it and waits for the
        /// server's save response, which is then recorded.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // Cancels any earlier send of this instance before queuing, so only the latest
                // state reaches the server.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                // Waits on the per-instance semaphore with both the caller's token and the new
                // send token, so either can end the wait.
                using var dis = await PacketParser.Utilities.GaurdAsync(_sendToServerSemaphore, true, $"{nameof(UserAccBusiness)}/{nameof(Send2ServerAsync)}", 60000, token, _sendToken.Token);
                if (dis.Token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                var items = new List<WebUserAcc> { await UserAccMapper.Instance.MapAsync(ContextGuid, this, new WebUserAcc(), "", token) };
                var paks = WebUserAcc.GenerateSaveRequest(items, 0);
                // The waiter is created before the data is sent so a fast reply is not missed; it
                // waits up to 300000 ms on the guard's token.
                using var waiter = new UserAccWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 300000);
                // Sending runs on the thread pool and is not awaited; the waiter alone decides the
                // outcome.
                _ = Task.Run(() => ClsCache.GetCache(ContextGuid)!.SendData(paks, priority), token);
                var rs = await waiter.WaitForSaveResponse("UserAccBusinessWaiter");
                ret.AddReturnedValue(rs, ReturnedState.TakeFromAnotherLayer);
                if (!ret.HasError)
                {
                    // Only reached without errors, so rs.value is taken as present; no tranName is
                    // passed, so the reply is stored in its own transaction.
                    ret.AddReturnedValue(await SetSaveResultAsync(rs.value!, token));
                }
            }
            catch (OperationCanceledException oce)
            {
                ret.AddReturnedValue(oce);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        /// <summary>
        /// An active group is not made inactive while active users (cashiers) still belong to it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationForRemoveAsync(EnSystem system, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // An inactive account returns no error without querying cashiers.
                if (!Status)
                    return ret;
                var users = await CashierBusiness.GetAllAsync(ContextGuid, Guid, true, token, tranName);
                // A null cashier list is treated like an empty one.
                if (users?.Any() == true)
                    ret.AddError(system, "این گروه کاربری کاربر فعال دارد و قابل حذف نیست");
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        /// <summary>
        /// Checks nothing and takes no semaphore; deletion by Guid runs in this call's own
        /// transaction or the caller's.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)!.AccDatabaseManager.BeginTransactionAsync(tranName));
                }
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)!.CacheRepository.IUserAcc.RemoveAsync(Guid, tryCount, token, tranName));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (autoTran)
                {
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError));
                }
            }
            return ret;
        }

        /// <summary>
        /// Gives the base class the repository that tracks this entity's delivery state.
        /// </summary>
        public override IEditableDelivery GetRepository() => ClsCache.GetCache(ContextGuid)!.CacheRepository.IUserAcc;
        #endregion

        #region Static
        public static Task<UserAccBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid)!.CacheRepository.IUserAcc.GetAsync(guid, token, tranName);

        public static UserAccBusiness Get(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid)!.CacheRepository.IUserAcc.Get(guid, token, tranName);

        public static Task<UserAccBusiness> GetAsync(string contextGuid, string name, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid)!.CacheRepository.IUserAcc.GetAsync(name, token, tranName);

        public static Task<UserAccBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid)!.CacheRepository.IUserAcc.GetFromDatabaseAsync(guid, token, tranName);

        /// <summary>
        /// Defaults to status true; the filter is passed straight to the repository.
        /// </summary>
        public static Task<IEnumerable<UserAccBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid)!.CacheRepository.IUserAcc.GetAllAsync(status, token, tranName);

        /// <summary>
        /// The user account of the cashier logged in on this context, or null.
        /// </summary>
        public static async Task<UserAccBusiness> GetCurrentUserAsync(string contextGuid, CancellationToken token = default, string tranName = "")
        {
            // No current cashier gives null without a further lookup.
            var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName).ConfigureAwait(false);
            return cashier == null ? null : await cashier.GetUserAsync(token, tranName).ConfigureAwait(false);
        }

        /// <summary>
        /// Saves one item after another under each item's own semaphore turn; all items share
        /// tranName, and an empty one gives each item its own transaction.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<UserAccBusiness> list, EnSystem system = EnSystem.None, bool sendToServer = true,
            Priority priority = Priority.Normal, CancellationToken token = default, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null list saves nothing and returns an empty result.
                foreach (var item in list ?? Enumerable.Empty<UserAccBusiness>())
                {
                    if (token.IsCancellationRequested) { return ret.AddErrorTokenIsCancelled(); }
                    // Sends are not awaited (await4Send false), so ret holds only the save
                    // results; a failing item does not stop the rest.
                    ret.AddReturnedValue(await item.SaveAsync(sendToServer, system, priority, true, false, 10, tranName ?? "", token));
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// The LoginAccess value of the given programs: their bits summed.
        /// </summary>
        public static short GenerateLevel(IEnumerable<UserLevel> levels)
        {
            // Combines with bitwise OR, not addition: levels 1 and 4 give 5, while 1 and 1 give 1.
            // A null list gives 0, and bits above 16 are dropped by the short cast.
            return (short)(levels ?? Enumerable.Empty<UserLevel>()).Aggregate(0, (sum, level) => sum | (int)level);
        }
    }
}
