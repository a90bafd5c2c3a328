/*
 * Holds one discount coupon of a cache context, its detail rows, and the steps that validate it,
 * store it and push it to the web server. SaveAsync fills in defaults and runs
 * CheckValidationAsync. It then writes through the context's repository inside a transaction,
 * which it owns unless the caller names one, and afterwards may hand off to Send2ServerAsync.
 * Send2ServerAsync maps the coupon to a web packet, waits for the server's save response and feeds
 * it to SetSaveResultAsync; ResendNotSentsAsync repeats that for every coupon the repository
 * reports as not sent. Detail rows live in a private list that drops disposed entries and follows
 * their disposal, and change events are raised on the context's shared aggregator instance rather
 * than on the coupon itself.
 */
using EntityCache.Business.Accounting.DiscountCoupon.Reports;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Mapping.BusinessMappers.Accounting.DiscountCoupon;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;
using PacketParser.EventArgs;
using PacketParser.Filters.CouponDiscount;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.DiscountCoupon
{
    public class CouponDiscountBusiness : BaseBusiness<CouponDiscountBusiness>, ICouponDiscount, PacketParser.Entities.Interfaces.IDeliverableEntity, PacketParser.Entities.Interfaces.IHasJustGuid
    {
        private bool _isDisposed;

        public Guid Guid { get; set; }

        public Guid CashierGuid { get; set; }

        public override string ContextGuid { get; set; }

        public string Title { get; set; }

        /// <summary>
        /// Both bounds start at construction time, and DateTo is assigned after DateFrom, so a
        /// fresh object passes the start-not-after-end check in CheckValidationAsync.
        /// </summary>
        public DateTime? DateFrom { get; set; } = DateTime.Now;
        public DateTime? DateTo { get; set; } = DateTime.Now;

        public string DeliveryMessage { get; set; }

        public string DeliveryShortMessage { get; set; }

        public string HostRefrenced { get; set; }

        public EnCouponType Type { get; set; }

        public EnCouponMode Mode { get; set; }

        // Columns of Acc_CouponDiscount the repository maps both ways.
        public int DeadLineForUse { get; set; }
        public bool IsImmediateUseAllowed { get; set; }
        public int Version { get; set; }
        public int UsedCount { get; set; }
        public bool AutoGenerate { get; set; }
        public PacketParser.Entities.Accounting.DiscountCoupon.CouponDiscountMetaData MetaData { get; set; }

        /// <summary>
        /// How many times this coupon has been used, counted from its usage rows (what a save stores
        /// in UsedCount).
        /// </summary>
        public async Task<int> GetUsedCountAsync(CancellationToken token = default, string tranName = "")
        {
            var usages = await ClsCache.GetCache(ContextGuid).CacheRepository.CouponDiscountUsages.GetAllAsync(Guid, token, tranName).ConfigureAwait(false);
            // A null result from the repository is read as no usages, so the count is 0 rather
            // than an exception.
            return usages?.Count() ?? 0;
        }

        public bool SingleUse { get; set; }

        public bool Status { get; set; }

        public int CountCouponUse { get; set; }

        public int CountCouponUseForUser { get; set; }

        public int DeliveryId { get; set; }

        public DateTime Modified { get; set; }

        public DateTime? DeliveryDate { get; set; }

        /// <summary>
        /// True once this object's own Dispose ran or the base reports disposal; the detail getter
        /// uses this on each detail to drop dead entries.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public ServerStatusForClient ServerStatus { get; set; }

        /// <summary>
        /// Backing list created lazily on first read or first add; it may hold nulls or disposed
        /// details until the next read of CouponDetailList or a disposal notice cleans it.
        /// </summary>
        private List<CouponDiscountDetailBusiness> couponDiscountDetailList;
        public IReadOnlyCollection<CouponDiscountDetailBusiness> CouponDetailList
        {
            get
            {
                if (couponDiscountDetailList == null)
                {
                    couponDiscountDetailList = new List<CouponDiscountDetailBusiness>();
                }
                // Each read prunes the list in place, so callers see only live details; a detail
                // disposed elsewhere disappears at the next read even if its disposal handler
                // never ran.
                couponDiscountDetailList.RemoveAll(q => q == null || q.IsDisposed);
                return couponDiscountDetailList;
            }
        }

        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        /// <summary>
        /// Resolves the one coupon business registered on the context's aggregator; the detail and
        /// disposal events below are raised on that instance, so subscribers attach there once and
        /// hear about every coupon of the context.
        /// </summary>
        public CouponDiscountBusiness EventManager => ClsCache.GetCache(ContextGuid).BusinessAggregator.CouponDiscountBusiness;

        public event Func<object, Guid, Task> OnCouponDetailAdd;

        public event Func<object, EventArgs, Task> OnItemDisposed;

        /// <summary>
        /// Per instance: each Send2ServerAsync cancels the previous send's token on this same
        /// coupon and replaces it, so an older send still waiting on the guard sees a cancelled
        /// token.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// Serializes Send2ServerAsync for this one coupon; other coupon objects have their own
        /// semaphore.
        /// </summary>
        SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Only the context key is stored; every repository, database manager and cache lookup here
        /// resolves ClsCache.GetCache(ContextGuid) on each call, so the key must name a live
        /// context before any data method runs.
        /// </summary>
        public CouponDiscountBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        /// <summary>
        /// The flag is set before the details are touched, so a re-entrant call during detail
        /// disposal returns at once; exceptions are logged and swallowed.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            using JaegerMonitor monitor = new JaegerMonitor("Dispose");
            try
            {
                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;
                // A snapshot is iterated because, if disposing a detail raises its OnDisposed
                // event, Det_OnDisposed removes entries from the live list during the loop.
                foreach (var p in couponDiscountDetailList?.ToList() ?? new List<CouponDiscountDetailBusiness>())
                {
                    p?.Dispose();
                }
                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Returns a completed task at once and ignores a null detail; there is no duplicate check,
        /// so adding the same detail twice lists it twice and subscribes the handler twice.
        /// </summary>
        public Task AddCouponDetailListAsync(CouponDiscountDetailBusiness couponDiscountDetail,
            CancellationToken token = default)
        {
            try
            {
                if (couponDiscountDetail == null)
                {
                    return Task.CompletedTask; ;
                }
                if (couponDiscountDetailList == null)
                {
                    couponDiscountDetailList = new List<CouponDiscountDetailBusiness>();
                }
                // Subscribing ties the detail's lifetime to this list: when it reports disposal,
                // Det_OnDisposed removes it and any detail whose Master is it.
                couponDiscountDetail.OnDisposed += Det_OnDisposed;
                couponDiscountDetailList.Add(couponDiscountDetail);
                if (EventManager.OnCouponDetailAdd != null)
                {
                    // The handler is started without awaiting, so its errors and completion do not
                    // affect this call.
                    _ = EventManager.OnCouponDetailAdd.RaiseEvent(this, couponDiscountDetail.Guid, token);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Adds items one by one in list order; a null or empty list does nothing.
        /// </summary>
        public async Task AddCouponDetailListAsync(List<CouponDiscountDetailBusiness> list,
            CancellationToken token = default)
        {
            try
            {
                if (list?.Any() != true)
                {
                    return;
                }
                foreach (var p in list)
                {
                    await AddCouponDetailListAsync(p, token);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }


        /// <summary>
        /// Disposes and removes the sender, every detail whose Master is the sender, and any null
        /// slots, then notifies the aggregator's OnItemDisposed subscribers; unlike most members
        /// here it rethrows after logging.
        /// </summary>
        private Task Det_OnDisposed(object sender, EventArgs e)
        {
            using JaegerMonitor monitor = new JaegerMonitor("Det_OnDisposed");
            try
            {
                if (couponDiscountDetailList?.ToList()?.Any() == true)
                {
                    // Disposal runs on a filtered snapshot, so the loop stays valid if a disposed
                    // child raises this handler again and nested calls remove entries.
                    foreach (var p in couponDiscountDetailList?.ToList()?.Where(p => p == null || p.Master == sender || p == sender).ToList() ?? new List<CouponDiscountDetailBusiness>())
                    {
                        p?.Dispose();
                    }
                }

                // Removal runs on the live list after disposal, so every matched entry is gone
                // even if nested calls already removed some.
                couponDiscountDetailList?.RemoveAll(p => p == null || p.Master == sender || p == sender);
                if (EventManager.OnItemDisposed != null)
                {
                    _ = EventManager.OnItemDisposed.RaiseEvent(this, new EventArgs());
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");

                throw;
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Finds the detail by Guid; an unknown Guid or unset list returns without raising
        /// anything. The detail is unlinked, not disposed, and subscribers get OnCouponDetailAdd
        /// carrying the removed Guid.
        /// </summary>
        public Task RemoveCouponDetailAsync(Guid couponDetailGuid, CancellationToken token = default)
        {
            try
            {
                CouponDiscountDetailBusiness coupon = couponDiscountDetailList?.FirstOrDefault(q => q.Guid == couponDetailGuid);
                if (coupon == null)
                {
                    return Task.CompletedTask;
                }
                couponDiscountDetailList.Remove(coupon);
                if (EventManager.OnCouponDetailAdd != null)
                {
                    _ = EventManager.OnCouponDetailAdd.RaiseEvent(this, couponDetailGuid, token);
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Static, so saves that wait on it run one at a time across every coupon instance and
        /// every context.
        /// </summary>
        private static SemaphoreSlim databaseSemaphor = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Errors are collected in the returned result instead of thrown; await4Send decides
        /// whether the server send is awaited and merged or started in the background.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system,
            bool sendToServer,
            Priority priority = default,
            CancellationToken token = default, bool awaitOnSemaphore = true, bool await4Send = false, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // An empty tranName means this call owns a fresh transaction named by a new Guid; a
            // non-empty one joins the caller's transaction and leaves commit or rollback to the
            // caller.
            bool autotran = string.IsNullOrEmpty(tranName);
            if (autotran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            try
            {

                // Narrowed once here: sending needs buffering enabled on the context and the
                // supervisor system; otherwise the coupon is only stored.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable && system == EnSystem.Supervisor;
                using (var dis = await databaseSemaphor.GaurdAsync(awaitOnSemaphore, "CouponDiscountBusiness/SaveAsync", 6000, token))
                {

                    // A cancelled guard token is recorded as an error, but the transaction is
                    // still begun; the HasError check below then returns, and the finally block
                    // rolls back because an error is present.
                    if (dis.Token.IsCancellationRequested)
                    {
                        res.AddErrorTokenIsCancelled();
                    }
                    if (autotran)
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    // An unset cashier is filled from the context's current cashier before
                    // validation and storage.
                    if (CashierGuid == Guid.Empty)
                    {
                        CashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);
                    }

                    if (res.HasError)
                    {
                        return res;
                    }

                    // Non-positive limits become defaults before validation. With CountCouponUse 0
                    // and per-user 0, both become 32000; with CountCouponUse 5 and per-user 0,
                    // per-user becomes 5.
                    if (CountCouponUse <= 0)
                        CountCouponUse = 32000;

                    if (CountCouponUseForUser <= 0)
                        CountCouponUseForUser = CountCouponUse;

                    // Validation receives the same transaction name, so its title lookup runs in
                    // the transaction this save uses.
                    res.AddReturnedValue(await CheckValidationAsync(token, tranName));

                    if (res.HasError)
                    {
                        return res;
                    }

                    // Reached only when no error was collected; the repository result is merged,
                    // so its errors also decide commit or rollback.
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.CouponDiscount.SaveAsync(this, 1, token, tranName));
                }
            }
            catch (Exception e)
            {

                Log.Error(e, "");
                res.AddReturnedValue(e);
            }
            finally
            {
                // The transaction is closed whenever this call owns it, even if an exception came
                // before the guard was entered, and a caller's named transaction is left for the
                // caller to close; it commits or rolls back depending on whether any error was
                // collected.
                if(autotran)
                res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName: tranName, res.HasError));
                // The send starts only when no error was collected, including any from closing an
                // owned transaction.
                if (!res.HasError)
                {
                    if(sendToServer && system != EnSystem.BackupManager)
                    {
                        if(await4Send)
                        {
                            res.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                        }
                        else
                        {
                            // Fire-and-forget: the save returns without the send's result, and a
                            // failing send does not change res.
                            _ = Task.Run(() => Send2ServerAsync(token, system, priority));
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Collects every problem instead of stopping at the first, so one call can report several
        /// messages; an exception becomes an error in the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token = default, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // A title match with a different Guid means another coupon already uses this
                // title; finding the coupon itself, as on an update, is not an error.
                CouponDiscountReportBusiness coupon = await GetAsync(ContextGuid, Title, token, tranName);
                if (coupon != null && coupon?.Guid != Guid)
                {
                    res.AddError("عنوان " + Title + " تکراری می باشد");
                }

                // If either date is null the lifted comparison is false, so no error is added.
                if (DateFrom > DateTo)
                {
                    res.AddError("تاریخ انقضای کوپن، نمی تواند از تاریخ شروع بزرگتر باشد");
                }

                if (DateFrom < new DateTime(2010, 1, 1) && DateTo > new DateTime(2099, 1, 1))
                {
                    res.AddError("تاریخ های وارد شده صحیح نیست");
                }

                // Checked after the lookup, so an empty title still goes through the repository
                // lookup first.
                if (string.IsNullOrEmpty(Title))
                {
                    res.AddError("عنوان کوپن را وارد کنید");
                }

                // Reading CouponDetailList prunes disposed details, so a coupon whose details were
                // all disposed fails as having none.
                if (CouponDetailList?.Any() != true)
                {
                    res.AddError("با زدن دکمه مدیریت جزییات کوپن، جزییات کوپن را مشخص کنید");
                }
                else
                {
                    foreach (CouponDiscountDetailBusiness item in CouponDetailList)
                    {
                        // Each detail's own validation result is merged, so its errors also block
                        // the save.
                        res.AddReturnedValue(await item.CheckValidationAsync());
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
        /// Gives the base class the same repository that SaveAsync writes to.
        /// </summary>
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.CouponDiscount;
        }
        /// <summary>
        /// Instance entry point to the static resend; its default parallel limit is 20, while the
        /// static method's default is 10.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid,
            CancellationToken token, string tranName = "", short maxparalelTask = 20)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);
        }


        /// <summary>
        /// With an initial count of 1, only one SetSaveResultAsync at a time holds it; the maximum
        /// of 10 only bounds how far Release may raise the count.
        /// </summary>
        private static SemaphoreSlim _connectionPoolSemaphore = new SemaphoreSlim(1, 10);

        /// <summary>
        /// Static, so resend runs of any context never overlap; a second call waits for the first
        /// to finish.
        /// </summary>
        static SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Does nothing unless the context's source is the web server, and returns an empty result
        /// in that case.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid,
            CancellationToken token = default, string tranName = "", short maxParalelTask = 10)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool semaphoreHasBeenTaken = false;
            try
            {
                if (ClsCache.GetCache(contextGuid).Source != ENSource.WebServer)
                {
                    return ret;
                }
                // The flag is set right after the wait succeeds, so the finally block releases
                // only a semaphore this call holds; a cancelled wait throws before the flag is
                // set.
                await _resendToServerSemaphore.WaitAsync(token);
                semaphoreHasBeenTaken = true;

                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                ClsCache cache = ClsCache.GetCache(contextGuid);
                if (cache == null)
                {
                    return ret.AddError($"کش آنلاین نیست!!");
                }

                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                if(ClsCache.GetCache(contextGuid).CacheRepository.CouponDiscount == null)
                {
                    throw new NullReferenceException("ClsCache.GetCache(contextGuid).CacheRepository.CouponDiscount is null");
                }
                // The repository returns the Guids of coupons not yet sent; a null list is treated
                // as empty.
                List<Guid> guids =
                    await ClsCache.GetCache(contextGuid).CacheRepository.CouponDiscount.GetAllNotSentAsync(token, tranName) ?? new List<Guid>();
                if (token.IsCancellationRequested)
                {
                    return ret.AddErrorTokenIsCancelled();
                }
                if (guids?.Any() != true)
                {
                    return ret;
                }

                List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();
                if (guids?.Any() == true)
                {
                    foreach (var guid in guids)
                    {
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }
                        // Each coupon is reloaded by Guid, so the send uses the stored row and its
                        // current status; a Guid with no row is skipped.
                        var obj = await GetFromDatabaseAsync(contextGuid, guid, token, tranName);
                        if (obj == null)
                            continue;
                        // Coupons already delivered or in RevokeRelation state are skipped with an
                        // informational note, not an error.
                        if ((obj.ServerStatus == ServerStatusForClient.Delivered) || obj.ServerStatus == ServerStatusForClient.RevokeRelation)
                        {
                            ret.AddInformation($"current status on database is delivered!\r\nEntityType: CouponDiscount \r\n" +
                                $"EntityGuid:{obj?.Guid ?? Guid.Empty}");
                            continue;
                        }
                        // Sends run on the thread pool with the Accounting system value; each
                        // reloaded object has its own send semaphore, so different coupons do not
                        // block each other.
                        tasks.Add(Task.Run(() => obj.Send2ServerAsync(token, EnSystem.Accounting), token));
                        // Caps sends in flight: when the count reaches maxParalelTask, one
                        // finished send is awaited, merged and dropped before the next coupon is
                        // loaded. With a limit of 10 and 25 coupons, at most 10 run at once.
                        if (tasks.Count >= maxParalelTask)
                        {
                            var task = await Task.WhenAny(tasks);

                            ret.AddReturnedValue(await task);

                            tasks.Remove(task!);
                        }
                    }

                }
                // Drains the remaining sends in completion order, merging each result.
                while (tasks?.Any() == true)
                {
                    var task = await Task.WhenAny(tasks);
                    ret.AddReturnedValue(await task);
                    tasks.Remove(task!);
                }

                ret.AddReturnedValue(await Task.WhenAll(tasks));
            }
            catch (OperationCanceledException exception)
            {
                // Cancellation is recorded in the result without being logged.
                ret.AddReturnedValue(exception);
            }
            catch(Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                if (semaphoreHasBeenTaken)
                {
                    _resendToServerSemaphore.Release();
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns an empty result unless buffering is on and the source is the web server.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token,
            EnSystem system,
            Priority priority = default)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                ClsCache cache = ClsCache.GetCache(ContextGuid);
                if (!cache.BufferEnable || cache.Source != ENSource.WebServer)
                {
                    return ret;
                }

                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();
                // The new token is passed to the guard along with the caller's token, so either
                // one cancels this send's wait.
                var sendTocacnel = _sendToken.Token;

                // This coupon's send semaphore is held until the response is handled, so two sends
                // of the same coupon cannot interleave their packets and responses.
                using var dis = await _sendToServerSemaphore.GaurdAsync(true, "CouponDiscountBusiness/Send2ServerAsync", 60000, token, sendTocacnel);
                {
                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // The coupon is mapped to its web form and packed as a one-item save request.
                    var dto = await CouponDiscountMapper.Instance.MapAsync(ContextGuid, this, new WebDiscountCoupon(), "", token);
                    List<Packet> paks = WebDiscountCoupon.GenerateSaveRequest(new List<WebDiscountCoupon> { dto });

                    if (dis.Token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    using DiscountCouponWaiter waiter = new DiscountCouponWaiter(
                        WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token, 300000);

                    // The waiter, keyed by this coupon's Guid and the guard's token, is created
                    // before SendData starts on another task, so it exists before any reply can
                    // come back; the send itself is not awaited.
                    _ = Task.Run(() => cache.SendData(paks, priority), token);

                    var res = await waiter.WaitForSaveResponse("DiscountCouponWaiter");
                    ret.AddReturnedValue(res);

                    // The response is merged first; only when no error resulted and it carries a
                    // value is it written back through SetSaveResultAsync with 10 tries.
                    if (!ret.HasError)
                    {
                        if (res?.value != null)
                        {
                            ret.AddReturnedValue(await SetSaveResultAsync(res.value, token, 10));
                        }
                    }
                }
            }
            catch (OperationCanceledException exception)
            {
                ret.AddReturnedValue(exception);
            }
            catch (Exception e)
            {

                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }
        /// <summary>
        /// Writes the server's save response back through the repository, in its own transaction
        /// when tranName is empty; tryCount is passed through unchanged.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token = default, short tryCount = 10, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
            {
                tranName = Guid.NewGuid().ToString();
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            bool semaphoreHasBeenTaken = false;
            try
            {
                // Waits without the token, so cancellation cannot interrupt this wait; the flag
                // lets finally release only what was taken.
                await _connectionPoolSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.CouponDiscount.SetSaveResult(item, token, tryCount, tranName));
            }
            catch (OperationCanceledException exception)
            {
                ret.AddReturnedValue(exception);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            finally
            {
                // An owned transaction is closed, as commit or rollback by HasError, before the
                // semaphore is released.
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName: tranName, ret.HasError));
                if (semaphoreHasBeenTaken)
                {
                    _connectionPoolSemaphore.Release();
                }
            }
            return ret;
        }


        public static Task<IEnumerable<CouponDiscountReportBusiness>> GetAllAsync(string contextGuid,
            CouponFilter filter,
            CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.CouponDiscount.GetAllAsync(filter, token, tranName);
        }

        public static Task<CouponDiscountBusiness> GetAsync(string contextGuid, Guid guid,
            CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.CouponDiscount.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Unlike RemoveCouponDetailAsync, this switches the coupon's Status off, raises no event,
        /// and rethrows failures after logging; a null argument throws here.
        /// </summary>
        public Task RemoveDetail(CouponDiscountDetailBusiness coupondetail)
        {
            try
            {
                CouponDiscountDetailBusiness coupon = couponDiscountDetailList?.FirstOrDefault(q => q.Guid == coupondetail.Guid);
                if (coupon == null)
                {
                    return Task.CompletedTask;
                }

                Status = false;
                couponDiscountDetailList.Remove(coupondetail);
                return Task.CompletedTask;
            }
            catch (Exception e)
            {

                Log.Error(e, "");

                throw;
            }
        }

        /// <summary>
        /// Title lookup used by the duplicate-title check in CheckValidationAsync.
        /// </summary>
        private Task<CouponDiscountReportBusiness> GetAsync(string contextGuid, string title,
            CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.CouponDiscount.GetAsync(title, token, tranName);
        }

        /// <summary>
        /// An empty Guid yields null without touching the repository.
        /// </summary>
        public static Task<CouponDiscountBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid,
            CancellationToken token = default, string tranName = "")
        {
            return guid == Guid.Empty
                ? Task.FromResult<CouponDiscountBusiness>(null)
                : ClsCache.GetCache(contextGuid).CacheRepository.CouponDiscount.GetFromDatabaseAsync(guid, token, tranName);
        }

        /// <summary>
        /// Saves items one after another through SaveAsync, which waits on the shared semaphore and
        /// sends in the background; one item's errors are merged and the loop goes on. With an
        /// empty tranName each item gets its own transaction, and with a name they all join the
        /// caller's.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(
            EnSystem system,
            bool sendToServer,
            CancellationToken token, IEnumerable<CouponDiscountBusiness> lst, Priority priority = default,
            string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (lst?.Any() != true)
                {
                    return ret;
                }

                foreach (CouponDiscountBusiness transmittedItem in lst)
                {
                    // Cancellation stops before the next item; items saved so far keep their
                    // results.
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }

                    ret.AddReturnedValue(await transmittedItem.SaveAsync(system, sendToServer, priority, token, true, false, tranName));
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        public static Task<IEnumerable<Guid>> GetAllOrderRelationAsync(string contextGuid, Guid tafsilGuid,
            DateTime orderDate, decimal orderSum,
            int refId,
            CancellationToken token = default, string tranName = "")
        {
            // Returns the Guids the repository's order-relation query yields for these order
            // values.
            return ClsCache.GetCache(contextGuid).CacheRepository.CouponDiscount.GetAllOrderRelationAsync(tafsilGuid, orderDate, orderSum, refId, token, tranName);
        }
    }
}
