/*
 * Holds one tax class and its list of tax-detail rows. It saves the class to the local accounting
 * database inside a transaction and can push it to the server, applying the server's reply back to
 * the local record. SaveAsync waits on a semaphore shared by every instance, opens a transaction
 * when the caller gave no name, derives the slug, validates and writes through the context's
 * repository. It then commits or rolls back through TransactionDestiny and, if asked, calls
 * Send2ServerAsync. Send2ServerAsync maps the entity to packets, sends them in the background,
 * waits for the reply and stores it with SetSaveResultAsync. Adding, removing or disposing details
 * raises events on the context's shared TaxBusiness instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using EntityCache.Business.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using EntityCache.Core.Repository;
using EntityCache.Filters;
using EntityCache.Mapping.BusinessMappers.Accounting.Tax;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Tax;
using PacketParser.EventArgs;
using ReturnedSaveFuncInfo = PacketParser.BusinessLayer.ReturnedSaveFuncInfo;

namespace EntityCache.Business.Accounting.Tax;

/// <summary>
///     تعیین طبقات مالیاتی کالاها
/// </summary>
public class TaxBusiness : BaseBusiness<TaxBusiness>, ITax, PacketParser.Entities.Interfaces.IDeliverableEntity, PacketParser.Entities.Interfaces.IHasJustGuid
{
    /// <summary>
    /// Static, so with a count of 1 it serializes SaveAsync and SetSaveResultAsync across every
    /// TaxBusiness in the process, whatever its ContextGuid.
    /// </summary>
    private static SemaphoreSlim _databaseSemaphore = new(1, 1);
    /// <summary>
    /// Backing store for DetailList, created on first use; read through DetailList to get the
    /// pruned view.
    /// </summary>
    private List<TaxDetailBusiness> _detailList;
    /// <summary>
    /// Set once by Dispose so that later calls return at once.
    /// </summary>
    private bool _isDisposed;

    /// <summary>
    /// A new instance gets a fresh Guid, the New change status and the current time, and Status
    /// true. Status matters later: SaveAsync fills an empty Slug only while Status is true, and
    /// validation checks linked products only when it is false.
    /// </summary>
    public TaxBusiness(string contextGuid)
    {
        ContextGuid = contextGuid;
        Guid = System.Guid.NewGuid();
        ChangeStatus = EntityChangeSt.New;
        Modified = DateTime.Now;
        Status = true;
    }

    /// <summary>
    /// Raised on EventManager, the context's shared instance, not on the instance whose details
    /// changed; the Guid argument is the added or removed detail's Guid.
    /// </summary>
    public event Func<object, Guid, Task> OnItemsChanged;

    public event Func<object, System.EventArgs, Task> OnItemDisposed;

    /// <summary>
    /// Yields 1 when there are no details, otherwise the highest Ordinal plus one, cast to short;
    /// for example, ordinals 1 and 3 give 4. DetailList never returns null, so the fallback of 0 is
    /// not reached through it.
    /// </summary>
    public short NextOrdinal =>
        (short)((DetailList?.Any() != true
                     ? 1
                     : DetailList?.Max(p => p.Ordinal) + 1) ?? 0);

    /// <summary>
    ///     تعیین طبقات مالیاتی کالاها
    /// </summary>
    public IReadOnlyCollection<TaxDetailBusiness> DetailList
    {
        get
        {
            // Each read prunes null and disposed details from the backing list itself, so reading
            // the property changes _detailList and never returns null.
            _detailList ??= new List<TaxDetailBusiness>();
            _detailList.RemoveAll(q => q == null || q.IsDisposed);
            return _detailList;
        }
    }

    /// <summary>
    /// Per-instance lock, so two sends of the same entity do not overlap; sends of different
    /// entities can run together.
    /// </summary>
    private SemaphoreSlim _sendToServerSemaphore = new(1, 1);

    /// <summary>
    /// Replaced on every Send2ServerAsync call; cancelling the old source signals an earlier, still
    /// running send of this instance.
    /// </summary>
    private CancellationTokenSource _sendToken = new();

    /// <summary>
    /// True if either this class or the base class has been disposed.
    /// </summary>
    public bool IsDisposed => _isDisposed || base.IsDisposed;

    #region ITax

    public Guid Guid { get; set; }

    public string Name { get; set; }

    public string Slug { get; set; }

    public bool Status { get; set; }

    #endregion ITax

    #region Standards

    public DateTime Modified { get; set; }

    public ServerStatusForClient ServerStatus { get; set; }

    public DateTime? DeliveryDate { get; set; }

    public int DeliveryId { get; set; }

    public string DeliveryMessage { get; set; }

    public string DeliveryShortMessage { get; set; }

    public string HostRefrenced { get; set; }

    #endregion Standards

    #region ContextGuid

    /// <summary>
    /// Key for every ClsCache.GetCache lookup below: database manager, repository, event aggregator
    /// and web context all depend on it.
    /// </summary>
    public override string ContextGuid { get; set; }

    #endregion ContextGuid

    #region DatabaseManager

    /// <summary>
    /// Looked up on each access, not cached, so it follows whatever cache is registered for
    /// ContextGuid at that moment.
    /// </summary>
    public override IDatabaseManager DatabaseManager =>
        ClsCache.GetCache(ContextGuid).AccDatabaseManager;

    #endregion DatabaseManager

    #region EventManager

    /// <summary>
    /// Returns the aggregator's TaxBusiness for this context. Events from every entity in the
    /// context are raised on that single object, so subscribers attach there.
    /// </summary>
    public TaxBusiness EventManager =>
        ClsCache.GetCache(ContextGuid).BusinessAggregator.TaxBusiness;

    #endregion EventManager



    #region Dispose

    /// <summary>
    /// Disposing twice does nothing. Details are disposed from a copy of the list because a
    /// detail's disposal can run Det_OnDisposed, which removes entries from _detailList. Exceptions
    /// are logged and not rethrown.
    /// </summary>
    public override void Dispose(bool disposing)
    {
        try
        {
            if (_isDisposed)
                return;
            // Set before the details are disposed so that a re-entrant call made while they are
            // disposed returns early.
            _isDisposed = true;
            (_detailList?.ToList() ?? new List<TaxDetailBusiness>())
                ?.ForEach(det => { det?.Dispose(); });
            base.Dispose();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    #endregion Dispose
    #region TaxDetail

    /// <summary>
    /// Links the detail to this master by Guid, subscribes to its disposal and appends it. A null
    /// detail is ignored, and the same detail added twice is stored and subscribed twice. The work
    /// is synchronous, so the returned task is always already complete.
    /// </summary>
    public Task AddDetailListAsync(TaxDetailBusiness detail,
                                   CancellationToken token = default)
    {
        try
        {
            if (detail is null)
                return Task.CompletedTask;
            _detailList ??= new List<TaxDetailBusiness>();
            detail.MasterGuid = Guid;
            // Lets a disposed detail, or one whose Master is the disposed object, be removed from
            // this list through Det_OnDisposed.
            detail.OnDisposed += Det_OnDisposed;
            _detailList.Add(detail);

            if (EventManager.OnItemsChanged != null)
                EventManager.OnItemsChanged.RaiseEvent(this, detail.Guid, token);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Runs when a subscribed detail is disposed. It disposes and removes every entry that is null,
    /// is the sender, or has the sender as its Master, then raises OnItemDisposed on the shared
    /// EventManager. Unlike the other methods here, a logged exception is rethrown.
    /// </summary>
    private Task Det_OnDisposed(object sender, System.EventArgs e)
    {
        using var monitor = new JaegerMonitor();
        try
        {
            // Works on copies of the list because disposing a detail can raise OnDisposed again
            // and re-enter this handler while the list is being walked.
            if (_detailList?.ToList()?.Any() == true)
                (_detailList?.ToList()?
                 .Where(p => p == null || p.Master == sender || p == sender)?
                 .ToList() ?? (new List<TaxDetailBusiness>()))
                .ToList().ForEach(det =>
                                  {
                                      det?.Dispose();
                                  });
            // Removal runs on the live list after disposal, so entries added by a re-entrant call
            // in the meantime are removed too.
            _detailList?.RemoveAll(p
                                       => p == null ||
                                          p.Master == sender     ||
                                          p == sender);

            if (EventManager.OnItemDisposed != null)
                EventManager.OnItemDisposed.RaiseEvent(this, new System.EventArgs());
            return Task.CompletedTask;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    /// <summary>
    /// Removes only the first detail with the given Guid, without disposing it. An unknown Guid
    /// returns without raising OnItemsChanged.
    /// </summary>
    public Task RemoveDetailAsync(Guid detailGuid,
                                  CancellationToken token = default)
    {
        try
        {
            // Searches _detailList directly, so disposed entries not yet pruned by DetailList can
            // also match.
            var det = _detailList?.FirstOrDefault(q => q.Guid == detailGuid);
            if (det is null)
                return Task.CompletedTask;
            _detailList.Remove(det);

            if (EventManager.OnItemsChanged != null)
                EventManager.OnItemsChanged.RaiseEvent(this, detailGuid, token);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }

        return Task.CompletedTask;
    }

    #endregion TaxDetail

    #region GetRepository

    /// <summary>
    /// Gives the base class the context's Tax repository.
    /// </summary>
    public override IEditableDelivery GetRepository()
    {
        return ClsCache.GetCache(ContextGuid).CacheRepository.Tax;
    }

    #endregion GetRepository

    #region GetFromDatabase

    /// <summary>
    /// An empty Guid returns a completed null result without touching the cache; any other Guid
    /// goes to the repository's database read.
    /// </summary>
    public static Task<TaxBusiness> GetFromDatabaseAsync(
        string contextGuid, Guid guid, CancellationToken token = default,
        string tranName = "")
    {
        return guid == Guid.Empty
                   ? Task.FromResult<TaxBusiness>(default)
                   : ClsCache.GetCache(contextGuid)
                             .CacheRepository
                             .Tax
                             .GetFromDatabaseAsync(guid, token, tranName);
    }

    #endregion GetFromDatabase

    #region ResendSaveAsync

    /// <summary>
    ///     سند هایی که سینک نشده اند را ارسال می کند
    /// </summary>
    public Task<ReturnedSaveFuncInfo> ResendNotSents(string contextGuid,
                                                     CancellationToken token,
                                                     string tranName,
                                                     short maxparalelTask)
    {
        // Ignores this instance's own ContextGuid and state; everything depends on the contextGuid
        // argument.
        return ResendNotSentsAsync(contextGuid, token, tranName, maxparalelTask);
    }

    /// <summary>
    /// Resends every record the repository reports as not sent. It only runs when the context's
    /// source is ClientApp, and a null BufferCancellationToken is reported as no server connection.
    /// Records that cannot be loaded are skipped, and records already Confirmed or Cancelled are
    /// skipped with an information note. The rest are sent with at most maxParalelTask sends
    /// running at a time. Results from every send are merged into the returned value.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> ResendNotSentsAsync(string contextGuid,
                                                                       CancellationToken token,
                                                                       string tranName = "",
                                                                       short maxParalelTask = 5)
    {
        using var monitor = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            // Any other source returns an empty result with no error.
            if (ClsCache.GetCache(contextGuid).Source != ENSource.ClientApp)
                return ret;
            if (token.IsCancellationRequested)
                return ret.AddErrorTokenIsCancelled();
            ClsCache db = ClsCache.GetCache(contextGuid);
            if (db?.BufferCancellationToken == null)
                return ret.AddError(EnSystem.Catalog,
                                    PacketParser.Utilities.GetTranslate("ارتباط با سرور برقرار نیست!"));
            if (token.IsCancellationRequested)
                return ret.AddErrorTokenIsCancelled();

            // Thrown here only to be caught by the general handler below, which logs it and
            // records it in the result.
            if (ClsCache.GetCache(contextGuid).CacheRepository.Tax == null)
                throw new NullReferenceException("repo");
            var guids = await ClsCache.GetCache(contextGuid)
                                      .CacheRepository
                                      .Tax
                                      .GetAllNotSentAsync(token, tranName)
                                      .ConfigureAwait(false) ?? new List<Guid>();
            if (token.IsCancellationRequested)
                return ret.AddErrorTokenIsCancelled();
            // The ?? above means guids is never null here, so an empty list reports an information
            // message with a count of 0.
            if (guids is null or { Count: 0 })
                return ret.AddInformation(PacketParser.Utilities.GetTranslate("مالیات کالاها سینک هستند تعداد سینک شده") +
                                          ":" + $"{guids?.Count ?? 0}");
            if (token.IsCancellationRequested)
                return ret.AddErrorTokenIsCancelled();

            var lst = new List<Task<ReturnedSaveFuncInfo>>();
            foreach (Guid item in guids)
            {
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                TaxBusiness business = await GetFromDatabaseAsync(contextGuid, item, token, tranName)
                                           .ConfigureAwait(false);
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                if (business == null)
                    continue;
                // These statuses mean the server has already settled the record, so sending it
                // again is skipped.
                if (business.ServerStatus == ServerStatusForClient.Confirmed ||
                    business.ServerStatus == ServerStatusForClient.Cancelled)
                {
                    ret.AddInformation("current status on database is delivered!\r\nEntityType: TaxBusiness \r\n" +
                                       $"EntityGuid:{business?.Guid ?? System.Guid.Empty}\r\n" +
                                       "EntityDesc:" + business?.Name);
                    continue;
                }

                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();


                // The send starts here; only its task is stored, to bound how many are running.
                lst.Add(business.Send2ServerAsync(token, EnSystem.Catalog));
                // Once the window is full, the first send to finish is awaited and taken out. With
                // maxParalelTask 5 and 12 records, the fifth send triggers a wait that brings the
                // count back to 4. At most five are ever running, and the last ones are collected
                // by WhenAll. A value of 1 or less makes the sends run one after another.
                if (lst.Count >= maxParalelTask)
                {
                    var r = await Task.WhenAny(lst).ConfigureAwait(false);
                    ret.AddReturnedValue(await r.ConfigureAwait(false));
                    lst.Remove(r);
                }
            }

            // Collects every send still running after the loop.
            ret.AddReturnedValue(await Task.WhenAll(lst).ConfigureAwait(false));
            if (token.IsCancellationRequested)
                return ret.AddErrorTokenIsCancelled();
        }
        catch (OperationCanceledException)
        {
            ret.AddErrorTokenIsCancelled();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            ret.AddReturnedValue(ex);
        }

        return ret;
    }
    /// <summary>
    ///     اطلاعاتی که از سرور برای به روز رسانی در کلاینت آمده است
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item,
                                                               CancellationToken token,
                                                               string tranName = "")
    {
        var ret = new ReturnedSaveFuncInfo();
        var autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
            tranName = System.Guid.NewGuid().ToString();
        var transactionHasBeenCreated = false;
        try
        {
            Modified = DateTime.Now;
            // The guard belongs to the try block, so the semaphore is released when that block
            // exits, before the finally block runs TransactionDestiny.
            using var dis = await _databaseSemaphore.GaurdAsync(true, "TaxBusiness/SetSaveResultAsync", token: token)
                                                    .ConfigureAwait(false);
            ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                                               .AccDatabaseManager
                                               .BeginTransactionAsync(tranName)
                                               .ConfigureAwait(false));
            // Set only after BeginTransactionAsync returns, so a failure or cancellation while
            // waiting for the semaphore skips TransactionDestiny.
            transactionHasBeenCreated = true;
            ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                                               .CacheRepository
                                               .Tax
                                               .SetSaveResult(item, token, 10, tranName)
                                               .ConfigureAwait(false));
        }
        catch (OperationCanceledException ex)
        {
            ret.AddReturnedValue(ex);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            ret.AddReturnedValue(ex);
        }
        finally
        {
            if (autoTran & transactionHasBeenCreated)
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError)
                                                   .ConfigureAwait(false));
        }

        return ret;
    }

    /// <summary>
    ///     اطلاعاتی که به سرور ارسال می شود
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> Send2ServerAsync(CancellationToken token, EnSystem system, Priority priority = Priority.Normal)
    {
        using var monitor = new JaegerMonitor();
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            var cache = ClsCache.GetCache(ContextGuid);
            if (!cache.BufferEnable ||
                cache.Source != ENSource.ClientApp)
                return ret;
            // Cancels the token of any earlier send of this instance and starts a new one, so when
            // sends overlap the newest one goes ahead.
            _sendToken?.Cancel();
            _sendToken = new CancellationTokenSource();
            var newTok = _sendToken.Token;
            // The guard receives both the caller's token and this call's own send token; later
            // checks use dis.Token from the guard.
            using var dis = await _sendToServerSemaphore.GaurdAsync(true, "TaxBusiness/Send2ServerAsync", 60000, token, newTok)
                                                        .ConfigureAwait(false);
            if (dis.Token.IsCancellationRequested)
                return ret.AddErrorTokenIsCancelled();

            WebTax entitywebTax =
                await EntityCache.Mapping.BusinessMappers.Accounting.Tax.TaxMapper.Instance
                                 .MapAsync(ContextGuid, this, new WebTax(), token: token)
                                 .ConfigureAwait(false);
            List<Packet> paks = WebTax.GenerateSaveRequest(new List<WebTax>
                                                               {
                                                                   entitywebTax
                                                               }, 0);
            if (dis.Token.IsCancellationRequested)
                return ret.AddErrorTokenIsCancelled();

            // The waiter is created before the packets are sent, so it is already in place when
            // the reply for this Guid comes back.
            using var waiter = new TaxWaiter(WebContextHolder.GetWebContextHolder(ContextGuid), Guid, dis.Token);
            // The send is not awaited; the result comes only from the waiter's response.
            SafeTask.Run(() => { return cache.SendData(paks, priority); }, token);
            ReturnedSaveFuncInfoWithValue<PacketParser.EventArgs.SaveResponse> res = await waiter.WaitForSaveResponse("TaxWaiter")
                                                                                                 .ConfigureAwait(false);
            ret.AddReturnedValue(res);
            // The server's result is applied only when no error has been recorded so far and a
            // response value came back.
            if (!ret.HasError)
                if (res?.value != null)
                    ret.AddReturnedValue(await SetSaveResultAsync(res.value, token).ConfigureAwait(false));
        }
        catch (OperationCanceledException ex)
        {
            ret.AddReturnedValue(ex);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            ret.AddReturnedValue(ex);
        }

        return ret;
    }

    /// <summary>
    /// Gets the full entity by Guid from the repository; the name and slug lookups below return
    /// TaxReportBusiness instead.
    /// </summary>
    public static Task<TaxBusiness> GetAsync(string contextGuid, Guid guid,
                                             CancellationToken token = default,
                                             string tranName = "")
    {
        return ClsCache.GetCache(contextGuid).CacheRepository.Tax.GetAsync(guid,
            token,
            tranName);
    }

    /// <summary>
    /// Used by validation to find another tax class with the same Name.
    /// </summary>
    public static Task<TaxReportBusiness> GetAsync(string contextGuid, string name,
                                                   CancellationToken token = default,
                                                   string tranName = "")
    {
        return ClsCache.GetCache(contextGuid).CacheRepository.Tax.GetAsync(name,
            token,
            tranName);
    }

    /// <summary>
    /// Used by validation to find another tax class with the same Slug.
    /// </summary>
    internal static Task<TaxReportBusiness> GetBySlugAsync(string contextGuid, string slug, CancellationToken token = default, string tranName = "")
    {
        return ClsCache.GetCache(contextGuid).CacheRepository.Tax.GetBySlugAsync(slug, token,
                                                                                 tranName);
    }

    /// <summary>
    /// Returns report rows filtered by status, with active ones by default.
    /// </summary>
    public static Task<IEnumerable<TaxReportBusiness>> GetAllAsync(
        string contextGuid, bool? status = true,
        CancellationToken token = default, string tranName = "")
    {
        return ClsCache.GetCache(contextGuid).CacheRepository.Tax.GetAllReportAsync(status, token,
            tranName);
    }

    #endregion ResendSaveAsync

    #region SaveRange

    /// <summary>
    /// Saves the items one after another, each through its own SaveAsync, so with an empty tranName
    /// every item gets its own transaction. An error on one item is recorded and the loop goes on.
    /// Cancellation stops before the next item, and items already saved stay saved. A null or empty
    /// sequence returns an empty result.
    /// </summary>
    public static async
        Task<ReturnedSaveFuncInfo>
        SaveRangeAsync(EnSystem system,
                       bool sendToServer,
                       CancellationToken token,
                       IEnumerable<TaxBusiness> lst,
                       Priority priority = Priority.Normal,
                       string tranName = "")
    {
        var ret = new ReturnedSaveFuncInfo();
        try
        {
            if (lst?.Any() != true)
                return ret;
            foreach (TaxBusiness item in lst)
            {
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                ret.AddReturnedValue(await item.SaveAsync(system, sendToServer, priority, token, tranName: tranName)
                                               .ConfigureAwait(false));
            }
        }
        catch (OperationCanceledException)
        {
            ret.AddErrorTokenIsCancelled();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            ret.AddReturnedValue(ex);
        }

        return ret;
    }

    #endregion SaveRange

    #region Save

    /// <summary>
    /// Saves this entity. Steps: wait on the shared semaphore; begin a transaction if no tranName
    /// was given; derive the slug; validate; then write through the repository. The finally block
    /// commits or rolls back the transaction it created, according to res.HasError. After that, if
    /// there is no error, sendToServer is true and system is not ServerSync, it sends to the
    /// server, awaited when await4Send is true and in the background otherwise.
    /// </summary>
    public async Task<ReturnedSaveFuncInfo> SaveAsync(
        EnSystem system,
        bool sendToServer, Priority priority = Priority.Normal,
        CancellationToken token = default,
        bool awaitOnSemaphore = true, bool await4Send = false, string tranName = "")
    {
        var autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
            tranName = System.Guid.NewGuid().ToString();
        var res = new ReturnedSaveFuncInfo();
        var transactionHasBeenCreated = false;
        try
        {
            using var dis =
                await _databaseSemaphore.GaurdAsync(awaitOnSemaphore, "TaxBusiness/SaveAsync", token: token)
                                        .ConfigureAwait(false);
            // Returning here still runs finally. No transaction exists yet, so TransactionDestiny
            // is skipped, and the cancellation error prevents the send.
            if (dis.Token.IsCancellationRequested)
                return res.AddErrorTokenIsCancelled();
            if (autoTran)
                res.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                                                   .AccDatabaseManager
                                                   .BeginTransactionAsync(tranName)
                                                   .ConfigureAwait(false));
            // Also set when the caller supplied tranName, but finally only finalizes when autoTran
            // is true as well.
            transactionHasBeenCreated = true;
            // Inactive classes with an empty slug keep it empty, so validation then reports the
            // missing slug.
            if (string.IsNullOrEmpty(Slug) &&
                Status)
                Slug = Text.Negasht(Name);
            // Runs inside the transaction and passes tranName, so the duplicate lookups run under
            // the same transaction name. A validation error returns before the repository write,
            // and finally rolls back.
            res.AddReturnedValue(await CheckValidationAsync(token, tranName).ConfigureAwait(false));
            if (res.HasError)
                return res;
            res.AddReturnedValue(await ClsCache.GetCache(ContextGuid)
                                               .CacheRepository
                                               .Tax
                                               .SaveAsync(this, token, tranName)
                                               .ConfigureAwait(false));
        }
        catch (OperationCanceledException ex)
        {
            res.AddReturnedValue(ex);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
        }
        finally
        {
            if (autoTran & transactionHasBeenCreated)
                res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError)
                                                   .ConfigureAwait(false));
            if (!res.HasError &
                sendToServer &&
                system != EnSystem.ServerSync)
                if (await4Send)
                    res.AddReturnedValue(await Send2ServerAsync(token, system, priority).ConfigureAwait(false));
                else
                    SafeTask.Run(() => { return Send2ServerAsync(token, system, priority); }, default);
        }

        return res;
    }

    #endregion Save

    #region Validation

    /// <summary>
    /// Collects every problem found, instead of stopping at the first. The rules: Name and Slug
    /// must be present, the slug must not be Persian text, and there must be exactly one detail,
    /// each valid. Name and Slug must not belong to a different tax class. An inactive class must
    /// not be used by any active product.
    /// </summary>
    private async Task<ReturnedSaveFuncInfo> CheckValidationAsync(CancellationToken token, string tranName)
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            if (string.IsNullOrEmpty(Name))
                await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("لطفا عنوان را وارد نمایید"))
                         .ConfigureAwait(false);
            if (string.IsNullOrEmpty(Slug))
                await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("لطفا نامک را وارد نمایید"))
                         .ConfigureAwait(false);
            if (Text.IsPersianText(Slug))
                await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("نامک حتما باید لاتین باشد"))
                         .ConfigureAwait(false);
            // Together with the next check this requires exactly one detail: zero and two or more
            // are both errors.
            if (DetailList?.Any() != true)
                await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("هیچ درصدی وارد نشده است"))
                         .ConfigureAwait(false);
            if (DetailList?.Count() > 1)
                await res.AddErrorAsync(PacketParser.Utilities
                                            .GetTranslate("کاربر گرامی، درحال حاضر فقط یک مقدار را برای مالیات می " +
                                                          "توانید وارد نمایید"))
                         .ConfigureAwait(false);
            foreach (TaxDetailBusiness item in DetailList ?? new List<TaxDetailBusiness>())
                res.AddReturnedValue(await item.CheckValidationAsync().ConfigureAwait(false));
            if (!string.IsNullOrEmpty(Name))
            {
                var bus = await GetAsync(ContextGuid, Name, token, tranName).ConfigureAwait(false);
                // A match with this entity's own Guid is the record being edited again, so it does
                // not count as a duplicate.
                if (bus is not null && bus.Guid != Guid)
                    await res
                          .AddErrorAsync("عنوان " + PacketParser.Utilities.GetTranslate($"{Name} ") +
                                         " " +
                                         PacketParser.Utilities.GetTranslate("تکراری می باشد"))
                          .ConfigureAwait(false);
            }

            if (!string.IsNullOrEmpty(Slug))
            {
                var bus = await GetBySlugAsync(ContextGuid, Slug, token, tranName).ConfigureAwait(false);
                if (bus is not null && bus.Guid != Guid)
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("نامک") +
                                            " " +
                                            PacketParser.Utilities.GetTranslate($" {Slug}") +
                                            " " +
                                            PacketParser.Utilities.GetTranslate(" تکراری می باشد"))
                             .ConfigureAwait(false);
            }

            // Checks only when the class is being saved as inactive. Active products whose tax
            // class is this Guid block the save. For example, three such products give an error
            // that includes the count 3.
            if (!Status)
            {
                var prodCompFilter = new ProductCompactFilter
                                     {
                                         Status = true,
                                         TaxClassGuid = Guid,
                                         LoadJustParents = false
                                     };

                IEnumerable<ProductCompactBusiness> prodComps = await ProductCompactBusiness.GetAllAsync(ContextGuid,
                                                                  EnSystem.ServerContent,
                                                                  prodCompFilter,
                                                                  token: token,
                                                                  tranName: tranName)
                                                              .ConfigureAwait(false);

                if (prodComps?.Any() == true)
                    await res.AddErrorAsync(PacketParser.Utilities.GetTranslate("مالیات") +
                                            " " +
                                            PacketParser.Utilities.GetTranslate($" {Name}") +
                                            " " +
                                            PacketParser.Utilities.GetTranslate(" به دلیل ارتباط با") +
                                            " " +
                                            PacketParser.Utilities
                                                .GetTranslate($" {prodComps.Count()}") +
                                            " " +
                                            PacketParser.Utilities.GetTranslate(" کالا، قابل حذف نمی باشد"))
                             .ConfigureAwait(false);
            }
        }
        catch (OperationCanceledException)
        {
            res.AddErrorTokenIsCancelled();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            res.AddReturnedValue(ex);
        }

        return res;
    }

    #endregion Validation
}
