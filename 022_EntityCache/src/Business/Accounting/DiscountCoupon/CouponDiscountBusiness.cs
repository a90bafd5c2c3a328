/*
 * Holds one discount coupon and its detail lines, and moves it between validation, the context's
 * cache repository and the server. Details are kept in a private list that their own disposal
 * events prune, and additions, removals and disposals are announced through the context's shared
 * CouponDiscountBusiness from the business aggregator. SaveAsync validates, writes through the
 * repository inside a transaction, then can hand the coupon to Send2ServerAsync. That method maps
 * the coupon to packets, waits for the reply and stores it with SetSaveResultAsync.
 * ResendNotSentsAsync retries coupons the repository reports as not sent, with a cap on parallel
 * sends, and static semaphores are shared by every instance for saves and resend passes.
 */
#region Using

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.DiscountCoupon.Reports;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository;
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

#endregion

namespace EntityCache.Business.Accounting.DiscountCoupon
{
    public class CouponDiscountBusiness : BaseBusiness<CouponDiscountBusiness>,
        ICouponDiscount, IHasContext
    {
        /// <summary>
        /// Static, so one slot is shared by SaveAsync calls on every instance and every context in
        /// the process.
        /// </summary>
        private static SemaphoreSlim databaseSemaphor = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Created with one free slot and a maximum of ten, so SetSaveResultAsync calls start one
        /// at a time across all instances.
        /// </summary>
        private static SemaphoreSlim _connectionPoolSemaphore = new SemaphoreSlim(1, 10);

        /// <summary>
        /// Replaced on each Send2ServerAsync call; cancelling the old source lets a newer send on
        /// the same object cancel an older one still waiting on or inside the send guard.
        /// </summary>
        private CancellationTokenSource _sendToken = new CancellationTokenSource();
        /// <summary>
        /// Per instance, so different coupon objects can send at the same time while sends of one
        /// object queue up.
        /// </summary>
        private SemaphoreSlim _sendToServerSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Static, so only one ResendNotSentsAsync pass runs at a time in the process, whatever the
        /// context.
        /// </summary>
        private static SemaphoreSlim _resendToServerSemaphore = new SemaphoreSlim(1, 1);
        private bool _isDisposed;

        /// <summary>
        /// Created lazily by AddCouponDetailListAsync or the CouponDetailList getter; other members
        /// use null-conditional access because it can still be null.
        /// </summary>
        private List<CouponDiscountDetailBusiness> couponDiscountDetailList;

        #region Properties
        public System.Guid Guid { get; set; }
        /// <summary>
        /// Both dates default to the moment of construction, so a new coupon starts with DateFrom
        /// equal to DateTo and passes the order check in CheckValidationAsync.
        /// </summary>
        public System.Nullable<System.DateTime> DateFrom { get; set; } = DateTime.Now;
        public System.Nullable<System.DateTime> DateTo { get; set; } = DateTime.Now;
        public System.Guid CashierGuid { get; set; }

        public override string ContextGuid { get; set; }

        public string Title { get; set; }

        public string DeliveryMessage { get; set; }
        public string DeliveryShortMessage { get; set; }
        public string HostRefrenced { get; set; }

        public EnCouponType Type { get; set; }
        
        public bool SingleUse { get; set; }

        public bool Status { get; set; }

        public int CountCouponUse { get; set; }

        public int CountCouponUseForUser { get; set; }


        public int DeliveryId { get; set; }
        public System.DateTime Modified { get; set; }
        public System.Nullable<System.DateTime> DeliveryDate { get; set; }

        /// <summary>
        /// True if either this class's flag or the base class's flag is set.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;
        public ServerStatusForClient ServerStatus { get; set; }

        /// <summary>
        /// Resolved from ClsCache on every access, so it follows whatever database manager the
        /// context holds at that moment.
        /// </summary>
        public override IDatabaseManager DatabaseManager => ClsCache.GetCache(ContextGuid).AccDatabaseManager;

        /// <summary>
        /// Events are raised on this shared aggregator instance rather than on this, so subscribers
        /// there hear about changes to every coupon in the context.
        /// </summary>
        public CouponDiscountBusiness EventManager => ClsCache.GetCache(ContextGuid).BusinessAggregator.CouponDiscountBusiness;

        #endregion

        #region Constructor
        public CouponDiscountBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }


        #endregion

        #region Destructor
        /// <summary>
        /// The _isDisposed check makes repeated calls do nothing after the first; exceptions are
        /// logged and not rethrown.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            using (new JaegerMonitor("Dispose"))
            {
                try
                {
                    if (_isDisposed)
                        return;

                    _isDisposed = true;

                    // Iterates over a copy so the list can change while items are disposed; a null
                    // list yields an empty loop.
                    foreach (var item in couponDiscountDetailList?.ToList() ?? new List<CouponDiscountDetailBusiness>())
                        (item as CouponDiscountDetailBusiness)?.Dispose();

                    /* -------------------------------------------------------------------------------------------------------- *\
                    // حذف منبع های اشغال شده، از این ناحیه           
                    \* -------------------------------------------------------------------------------------------------------- */

                    /* --------------------------------------( Finalize )-------------------------------------------------------- */
                    base.Dispose();
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }
        /// <summary>
        /// These hide base members with new, so code must hold a CouponDiscountBusiness reference,
        /// not the base type, to reach them.
        /// </summary>
        public new event Func<object, Guid, Task> OnCouponDetailAdd;
        public new event Func<object, EventArgs, Task> OnItemDisposed;

        /// <summary>
        /// Null input is ignored. Nothing checks for duplicates, so adding the same detail twice
        /// stores it twice and subscribes Det_OnDisposed twice. Errors are logged and the call
        /// still completes.
        /// </summary>
        public Task AddCouponDetailListAsync(CouponDiscountDetailBusiness couponDiscountDetail,
            CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (couponDiscountDetail is null)
                    return Task.CompletedTask;

                if (couponDiscountDetailList == null)
                    couponDiscountDetailList = new List<CouponDiscountDetailBusiness>();
                // Subscribing before the add ties the detail's disposal to Det_OnDisposed, which
                // removes it and its dependents from this list.
                couponDiscountDetail.OnDisposed += Det_OnDisposed;
                couponDiscountDetailList.Add(couponDiscountDetail);

                // The event is raised without awaiting, so this method returns before handlers
                // finish.
                if (EventManager.OnCouponDetailAdd != null)
                    EventManager.OnCouponDetailAdd.RaiseEvent(this, couponDiscountDetail.Guid, token);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }
        /// <summary>
        /// Null or empty lists return at once; items are added in order, each through the
        /// single-item overload.
        /// </summary>
        public async Task AddCouponDetailListAsync(List<CouponDiscountDetailBusiness> list,
            CancellationToken token = default(CancellationToken))
        {
            try
            {
                if (!list?.Any() ?? true)
                    return;

                foreach (var item in list)
                    await AddCouponDetailListAsync(item, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Runs when a detail is disposed. It disposes and removes every entry that is null, is the
        /// sender, or has the sender as Master, so disposing a parent detail also disposes its
        /// children here. Errors are logged and rethrown.
        /// </summary>
        private Task Det_OnDisposed(object sender, EventArgs e)
        {
            using (new JaegerMonitor("Det_OnDisposed"))
            {
                try
                {
                    if (couponDiscountDetailList?.ToList()?.Any() ?? false)
                    {
                        // Works on a copy so disposing items, which can re-enter this handler,
                        // does not change the list being iterated.
                        var lst = couponDiscountDetailList?.ToList()?.Where(p => p == null || p.Master == sender || p == sender)?.ToList() ?? new List<CouponDiscountDetailBusiness>();
                        foreach (var item in lst)
                            item?.Dispose();
                    }

                    // Removes by the same test as the disposal pass, so entries added during that
                    // pass are also dropped.
                    couponDiscountDetailList?.RemoveAll(p => p==null||p.Master == sender || p == sender);

                    if (EventManager.OnItemDisposed != null)
                        EventManager.OnItemDisposed.RaiseEvent(this, new System.EventArgs());
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.CompletedTask;
            }
        }

        #endregion

        
        /// <summary>
        /// Each read first removes null and disposed entries, so callers always get a pruned list,
        /// never null. It returns the live list typed as read-only.
        /// </summary>
        public IReadOnlyCollection<CouponDiscountDetailBusiness> CouponDetailList
        {
            get
            {
                if (couponDiscountDetailList == null)
                    couponDiscountDetailList = new List<CouponDiscountDetailBusiness>();

                couponDiscountDetailList.RemoveAll(q => q == null || q.IsDisposed);

                return couponDiscountDetailList;
            }
        }

        #region Methods

        /// <summary>
        /// Looks the detail up by Guid and removes only the first match. An unknown Guid or a null
        /// list does nothing. It raises the shared OnCouponDetailAdd event with the removed Guid,
        /// the same event used on add.
        /// </summary>
        public Task RemoveCouponDetailAsync(Guid couponDetailGuid,
            CancellationToken token = default(CancellationToken))
        {
            try
            {

                var couponDetail = couponDiscountDetailList?.FirstOrDefault(q => q.Guid == couponDetailGuid);
                if (couponDetail is null)
                    return Task.CompletedTask;

                couponDiscountDetailList.Remove(couponDetail);


                if (EventManager.OnCouponDetailAdd != null)
                    EventManager.OnCouponDetailAdd.RaiseEvent(this, couponDetailGuid, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns accumulated results instead of throwing. If tranName is empty the method opens
        /// its own transaction and settles it in the finally block; if a name is passed, the caller
        /// owns the transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, bool sendToServer, Priority priority = Priority.Normal, CancellationToken token = default(CancellationToken),
            bool awaitOnSemaphore = true, bool await4Send = false, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var autotran = string.IsNullOrEmpty(tranName);

            if (autotran)
                tranName = Guid.NewGuid().ToString();

            try
            {
                // Sending is forced off unless the context buffer is enabled and the caller is the
                // Admin system, so Web and other systems only save locally.
                sendToServer = sendToServer && ClsCache.GetCache(ContextGuid).BufferEnable && system == EnSystem.Admin;

                // Waits on the static save guard with a 6000 timeout and the caller's token;
                // dis.Token is the guard's token, not the caller's.
                using (var dis = await databaseSemaphor.GaurdAsync(awaitOnSemaphore, "CouponDiscountBusiness/SaveAsync", 6000, new[] { token }))
                {
                    // Cancellation only records an error here. The method returns at the HasError
                    // check below, after an own transaction has been begun.
                    if (dis.Token.IsCancellationRequested)
                        res.AddErrorTokenIsCancelled();


                    if (autotran)
                        res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                    // Fills a missing cashier from the context's current cashier before validation
                    // and save.
                    if (CashierGuid == Guid.Empty)
                        CashierGuid = CashierBusiness.GetCurrentCashierGuid(ContextGuid);

                    if (res.HasError)
                        return res;

                    // Zero or negative use counts become defaults: with CountCouponUse 0 and
                    // CountCouponUseForUser 0 both end up 32000; with CountCouponUse 5 and
                    // CountCouponUseForUser -1 the per-user count becomes 5.
                    if (CountCouponUse <= 0)
                        CountCouponUse = 32000;

                    if (CountCouponUseForUser <= 0)
                        CountCouponUseForUser = CountCouponUse;
                    /********************************************************************************/
                    res.AddReturnedValue(await CheckValidationAsync(token, tranName));

                    if (res.HasError)
                        return res;
                    /********************************************************************************/
                    res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.CouponDiscount
                        .SaveAsync(this, 1, token, tranName));
                    /********************************************************************************/
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Hands the transaction and res.HasError to ClsCache.TransactionDestiny only for
                // transactions this call opened.
                if (autotran)
                    res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, _dontCreateTran: true));

                // Sending happens only after a successful save and transaction outcome. Without
                // await4Send the send is started unawaited, so its errors never reach res.
                if (!res.HasError & sendToServer && system != EnSystem.Web)
                {
                    if (await4Send)
                        res.AddReturnedValue(await Send2ServerAsync(token, system, priority));
                    else
                        Task.Run(() => Send2ServerAsync(token, system, priority));
                }
            }

            return res;
        }
        /// <summary>
        /// Errors are collected, not short-circuited, so one call reports every problem found. When
        /// Status is false it returns an empty result and skips every check.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token = default(CancellationToken), string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                if (!Status) return res;

                // Looks up a coupon with the same title; a match with a different Guid counts as a
                // duplicate, while a match on this coupon's own Guid is allowed.
                var t = await this.GetAsync(ContextGuid, Title, token, tranName);
                if (t != null &&
                    t.Guid != Guid)
                    res.AddError($"عنوان {Title} تکراری می باشد");


                // Lifted nullable comparison: if either date is null this test is false and no
                // error is added.
                if (DateFrom > DateTo)
                    res.AddError("تاریخ انقضای کوپن، نمی تواند از تاریخ شروع بزرگتر باشد");

                // Accepts dates from 2010-01-01 up to 2099-01-01; a null date is not flagged by
                // this test.
                if (DateFrom < new DateTime(2010, 1, 1) ||
                    DateTo > new DateTime(2099, 1, 1))
                    res.AddError("تاریخ های وارد شده صحیح نیست");


                if (string.IsNullOrEmpty(Title))
                    res.AddError("عنوان کوپن را وارد کنید");


                // The getter never returns null, so this fires only for an empty list after
                // pruning of disposed details.
                if (!CouponDetailList?.Any() ?? true)
                    res.AddError("با زدن دکمه مدیریت جزییات کوپن، جزییات کوپن را مشخص کنید");

                // Each detail's own validation result is merged, so detail errors also fail the
                // save.
                foreach (var det in CouponDetailList)
                {
                    res.AddReturnedValue(await det.CheckValidationAsync());
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
        public override IEditableDelivery GetRepository()
        {
            return ClsCache.GetCache(ContextGuid).CacheRepository.CouponDiscount;
        }
        /// <summary>
        /// Instance wrapper over the static method; note its default cap is 20 parallel sends,
        /// while the static method defaults to 10.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid, CancellationToken token, string tranName = "", short maxparalelTask = 20)
        {
            return ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);
        }

        /// <summary>
        /// Runs only for a BackOffice source, one pass at a time under the static resend guard with
        /// a 60000 timeout. Each not-sent Guid is reloaded from the database, and its send result
        /// is merged into ret.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid,
            CancellationToken token = default, string tranName = "", short maxParalelTask = 10)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            using (var monitor = new JaegerMonitor("ResendNotSentsAsync"))
            {
                try
                {
                    if (ClsCache.GetCache(contextGuid).Source != ENSource.BackOffice) return ret;

                    using (var dis = await _resendToServerSemaphore.GaurdAsync(true, "CouponDiscountBusiness/ResendNotSentsAsync", 60000, new[] { token }))
                    {
                        if (dis.Token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        // A null buffer cancellation token is treated as the cache being offline
                        // and returned as an error.
                        if (ClsCache.GetCache(contextGuid)?.BufferCancellationToken == null)
                            return ret.AddError("کش آنلاین نیست!!", exception: true);

                        if (dis.Token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        if (ClsCache.GetCache(contextGuid).CacheRepository.CouponDiscount == null)
                            throw new NullReferenceException($"{nameof(ClsCache)}.{nameof(ClsCache.GetCache)}(contextGuid).CacheRepository.CouponDiscount is null");

                        List<Guid> ids = await ClsCache.GetCache(contextGuid).CacheRepository.CouponDiscount.GetAllNotSentAsync(dis.Token, tranName) ??
                                         new List<Guid>();

                        if (dis.Token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        if (ids == null || !ids.Any()) return ret;

                        List<Task<ReturnedSaveFuncInfo>> tasks = new List<Task<ReturnedSaveFuncInfo>>();

                        if (ids != null && ids.Any())
                        {
                            foreach (var id in ids)
                            {
                                if (dis.Token.IsCancellationRequested)
                                    return ret.AddErrorTokenIsCancelled();

                                // A fresh database copy per id gives each send its own instance,
                                // so its own _sendToken and send semaphore, which lets the sends
                                // run in parallel.
                                var obj = await GetFromDatabaseAsync(contextGuid, id, dis.Token, tranName);

                                if (obj is null) continue;
                                // Rows that are already Delivered or SentVerified are skipped with
                                // an information entry rather than resent.
                                if (obj.ServerStatus == ServerStatusForClient.Delivered ||
                                    obj.ServerStatus == ServerStatusForClient.SentVerified)
                                {
                                    ret.AddInformation($"current status on database is delivered!\r\n" +
                                                       $"EntityType: CouponDiscount \r\n" +
                                                       $"EntityGuid:{obj?.Guid}");
                                    continue;
                                }

                                tasks.Add(Task.Run(() => obj.Send2ServerAsync(dis.Token, EnSystem.Admin), dis.Token));

                                // Caps in-flight sends: with a cap of 10, starting the tenth send
                                // waits for whichever finishes first, merges its result and
                                // removes it, keeping at most nine running when the next one
                                // starts.
                                if (tasks.Count >= maxParalelTask)
                                {
                                    var longRunningTask = await Task.WhenAny(tasks);
                                    var t = longRunningTask as Task<ReturnedSaveFuncInfo>;
                                    ret.AddReturnedValue(await t);
                                    tasks.Remove(t);
                                }
                            }
                        }

                        // Drains the remaining sends in completion order so every result is merged
                        // before the guard is released.
                        while (tasks?.Any() ?? false)
                        {
                            var longRunningTask = await Task.WhenAny(tasks);
                            var t = longRunningTask as Task<ReturnedSaveFuncInfo>;
                            ret.AddReturnedValue(await t);
                            tasks.Remove(t);
                        }

                        // The list is already empty here, so this completes at once and adds an
                        // empty result array.
                        ret.AddReturnedValue(await Task.WhenAll(tasks));
                        tasks = null;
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
        }


        /// <summary>
        /// Does nothing unless the buffer is enabled and the source is BackOffice. The guard
        /// combines the caller's token with this instance's fresh send token, so a later call on
        /// the same object cancels this one. On a reply without errors, the server response is
        /// stored through SetSaveResultAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(
            CancellationToken token, EnSystem system,
            Priority priority = Priority.Normal)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            using (var monitor = new JaegerMonitor("Send2ServerAsync"))
            {
                try
                {
                    var cache = ClsCache.GetCache(ContextGuid);
                    if (!cache.BufferEnable || cache.Source != ENSource.BackOffice) return ret;

                    _sendToken?.Cancel();
                    _sendToken = new CancellationTokenSource();

                    var _sendCancellationToken = _sendToken.Token;
                    using (var dis = await _sendToServerSemaphore.GaurdAsync(true,
                               "CouponDiscountBusiness/Send2ServerAsync",
                               60000, new[] { token, _sendCancellationToken }))
                    {
                        if (dis.Token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        // The mapping and packet building use the caller's token, not the combined
                        // guard token.
                        var x = await CouponDiscountMapper.Instance.MapAsync(ContextGuid, this, new WebDiscountCoupon(), "", token);
                        List<Packet> paks = WebDiscountCoupon.GenerateSaveRequest(new List<WebDiscountCoupon>() { x }, 0);
                        if (dis.Token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();

                        // The waiter is keyed by this coupon's Guid and set up before SendData is
                        // started. SendData runs unawaited on its own task, so the result comes
                        // from the waiter's response rather than from the send call.
                        using (var waiter = new DiscountCouponWaiter(
                                   WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token))
                        {
                            Task.Run(() => cache.SendData(paks, priority), token);

                            var w = await waiter.WaitForSaveResponse("DiscountCouponWaiter");
                            ret.AddReturnedValue(w);

                            if (!ret.HasError)
                            {
                                if (w?.value != null)
                                    ret.AddReturnedValue(await SetSaveResultAsync(w.value, token));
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
        }

        /// <summary>
        /// Waits on the shared pool semaphore without a token, opens its own transaction when
        /// tranName is empty, and passes tryCount through to the repository.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item,
            CancellationToken token = default(CancellationToken), short tryCount = 10, string tranName = "")
        {
            var autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran)
                tranName = Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // Tracks whether the wait succeeded so the finally block releases the semaphore only
            // if this call took it.
            var semaphoreHasBeenTaken = false;
            try
            {
                await _connectionPoolSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;

                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.CouponDiscount
                    .SetSaveResult(item, token, tryCount, tranName));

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
            finally
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError, _dontCreateTran: true));


                if (semaphoreHasBeenTaken)
                    _connectionPoolSemaphore.Release();
            }

            return ret;
        }

        #endregion Methods

        #region Static Methods

        /// <summary>
        /// Reads report rows matching filter from the context's repository.
        /// </summary>
        public static Task<IEnumerable<CouponDiscountReportBusiness>> GetAllAsync(string contextGuid,
            CouponFilter filter, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.CouponDiscount.GetAllAsync(filter, token, tranName);
        }
        public static Task<CouponDiscountBusiness> GetAsync(string contextGuid, Guid guid,
            CancellationToken token = default(CancellationToken), string tranName = "")
        {
            // Reads one coupon by Guid through the context's cache repository.
            return ClsCache.GetCache(contextGuid).CacheRepository.CouponDiscount.GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Finds the detail by Guid but removes the passed object itself, and clears Status. A null
        /// list or argument throws, and errors are logged and rethrown, unlike
        /// RemoveCouponDetailAsync.
        /// </summary>
        public Task RemoveDetail(CouponDiscountDetailBusiness coupondetail)
        {
            try
            {

                var res = couponDiscountDetailList.FirstOrDefault(q => q.Guid == coupondetail.Guid);
                if (res is null) return Task.CompletedTask;

                Status = false;
                couponDiscountDetailList.Remove(coupondetail);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return Task.CompletedTask;
        }


        /// <summary>
        /// An empty Guid returns null at once without touching the repository; ResendNotSentsAsync
        /// skips such null results.
        /// </summary>
        public static Task<CouponDiscountBusiness> GetFromDatabaseAsync(string contextGuid, Guid guid,
            CancellationToken token = default, string tranName = "")
        {
            return guid == Guid.Empty
                ? Task.FromResult((CouponDiscountBusiness)null)
                : ClsCache.GetCache(contextGuid).CacheRepository.CouponDiscount.GetFromDatabaseAsync(guid, token, tranName);
        }

        /// <summary>
        /// Saves items one by one in order, sharing tranName. With an empty name each item opens
        /// and settles its own transaction. A cancelled token stops before the next item, while a
        /// failing item's errors are merged and the loop continues.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, bool sendToServer,
            CancellationToken token, IEnumerable<CouponDiscountBusiness> lst, Priority priority = Priority.Normal,
            string tranName = "")
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (!lst?.Any() ?? true)
                    return ret;

                foreach (var item in lst)
                {
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();
                    ret.AddReturnedValue(await item.SaveAsync(system, sendToServer, priority, token, tranName: tranName));
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        #endregion Static Methods

        /// <summary>
        /// Passes the order's Guid, date, sum and refId to the repository and returns the coupon
        /// Guids it reports for that order.
        /// </summary>
        public static Task<IEnumerable<Guid>> GetAllOrderRelationAsync(string contextGuid, Guid tafsilGuid, DateTime orderDate, decimal orderSum,
            int refId, CancellationToken token = default(CancellationToken), string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.CouponDiscount.GetAllOrderRelationAsync(tafsilGuid, orderDate, orderSum, refId, token, tranName);
        }


        /// <summary>
        /// Title lookup used by CheckValidationAsync for the duplicate-title check; it returns a
        /// report row, not a full business object.
        /// </summary>
        private Task<CouponDiscountReportBusiness> GetAsync(string contextGuid, string title, CancellationToken token = default,
            string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.CouponDiscount.GetAsync(title, token, tranName);
        }
    }
}
