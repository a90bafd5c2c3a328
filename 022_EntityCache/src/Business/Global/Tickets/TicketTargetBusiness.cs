/*
 * Holds a ticket target and its detail entries for one cache context. Adding or removing a detail
 * changes this instance's own list, then raises OnDetailChanged on the TicketTargetBusiness
 * exposed by the context's BusinessAggregator, so listeners subscribe there. SaveAsync writes the
 * target through the context's TicketTarget repository under a static lock shared by all
 * instances. The static getters read single targets or report rows from the same repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global;
using PacketParser.Entities.Interfaces.Global.Tickets;
using Serilog;

namespace EntityCache.Business.Global.Tickets;

public class TicketTargetBusiness : ITicketTarget, IHasContext
{
    #region Property

    public Guid Guid { get; set; }
    public string Title { get; set; }
    public DateTime Modified { get; set; }
    public bool Status { get; set; }
    public string ContextGuid { get; set; }
    /// <summary>
    /// Reading the list changes it. The first read creates an empty list, and later reads drop null
    /// entries and details whose IsDisposed is true before returning the live list.
    /// </summary>
    public IReadOnlyCollection<TicketTargetDetailBusiness> DetailList
    {
        get
        {
            if (_detailList == null)
            {
                _detailList = new List<TicketTargetDetailBusiness>();
                return _detailList;
            }
            _detailList.RemoveAll(q => q == null || q.IsDisposed);
            return _detailList;
        }
    }

    /// <summary>
    /// Resolved from the context's cache on every access, so events are raised on the aggregator's
    /// instance rather than on this one unless they are the same object.
    /// </summary>
    public TicketTargetBusiness EventManager => ClsCache.GetCache(ContextGuid).BusinessAggregator.TicketTarget;

    private List<TicketTargetDetailBusiness> _detailList;
    private bool _isDisposed;
    #endregion

    public TicketTargetBusiness(string contextGuid)
    {
        ContextGuid = contextGuid;
    }

    public event Func<object, TicketTargetDetailBusiness, Task> OnDetailChanged;
    #region Methods
    /// <summary>
    /// حذف اجزا
    /// </summary>
    /// <param name="disposing"></param>
    public void Dispose(bool disposing)
    {
        using var monitor = new JaegerMonitor("Dispose");
        try
        {
            //------------------------
            if (_isDisposed)
            {
                return;
            }
            // Setting the flag first makes a second call return at once. The details are disposed
            // from a copy, and the list itself keeps the disposed entries until DetailList drops
            // them on its next read.
            _isDisposed = true;
            //------------------------

            var lst = _detailList?.ToList();
            lst ??= new List<TicketTargetDetailBusiness>();
            foreach (var ki in lst)
            {
                ki?.Dispose();
            }
            //------------------------
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    /// <summary>
    /// Runs synchronously and returns a completed task; errors are logged, not rethrown.
    /// </summary>
    public Task AddDetailAsync(TicketTargetDetailBusiness det, CancellationToken token = default)
    {
        try
        {
            if (det == null)
            {
                return Task.CompletedTask;
            }
            // A detail whose TargetGuid and TargetType match an existing entry is ignored without
            // an event, so each pair enters the list at most once.
            if (_detailList?.FirstOrDefault(q => q.TargetGuid == det.TargetGuid && q.TargetType == det.TargetType) != null)
            {
                return Task.CompletedTask;
            }
            _detailList ??= new List<TicketTargetDetailBusiness>();
            _detailList.Add(det);

            if (EventManager.OnDetailChanged != null)
            {
                // The sender is this target and the argument is the added detail. The event is
                // raised only when the aggregator's instance has subscribers.
                PacketParser.Utilities.RaiseEvent(EventManager.OnDetailChanged, this, det, token);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
        return Task.CompletedTask;
    }

    public async Task AddDetailListAsync(List<TicketTargetDetailBusiness> detList, CancellationToken token = default)
    {
        try
        {
            //------------------------------
            if (detList?.Any() != true)
            {
                return;
            }
            //------------------------------
            foreach (var ki in detList)
            {
                // Details are added in order, and each one is checked against the list including
                // entries added earlier in this loop. For example, two entries with the same
                // TargetGuid and TargetType keep only the first and raise one event.
                await AddDetailAsync(ki, token);
            }
            //------------------------------
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    public Task RemoveDetailAsync(Guid targetGuid, TicketTargetEnum targetType, CancellationToken token = default)
    {
        try
        {
            //------------------------------
            var det = _detailList?.FirstOrDefault(q => q.TargetGuid == targetGuid && q.TargetType == targetType);
            // With no match nothing is removed and no event is raised; with several matches only
            // the first is removed.
            if (det == null)
            {
                return Task.CompletedTask;
            }
            //------------------------------
            _detailList.Remove(det);

            //------------------------------

            if (EventManager.OnDetailChanged != null)
            {
                // Listeners receive the removed detail after it has already left the list.
                PacketParser.Utilities.RaiseEvent(EventManager.OnDetailChanged, this, det, token);
            }
            //------------------------------
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// SpDoc_Ticket_TicketTarget_Save
    /// </summary>
    /// <returns></returns>
    /// <param name="system"></param>
    /// <param name="sendToServer"></param>
    public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system,
        bool sendToServer,
        bool await4Send = false,
        CancellationToken token = default,
        string tranName = "")
    {
        var res = new ReturnedSaveFuncInfo();

        using var monitor = new JaegerMonitor("SaveAsync");
        // Without a tranName this call begins, names and settles its own transaction. With one it
        // joins the caller's transaction and leaves settling to the caller.
        var autoTran = string.IsNullOrEmpty(tranName);
        //------------------------
        if (autoTran)
        {
            tranName = Guid.NewGuid().ToString();
        }
        //------------------------
        var transactionHasBeenCreated = false;
        try
        {
            //-------------------------
            using var dis = await _databaseSemaphore.GaurdAsync(true, "TicketTargetBusiness/SaveAsync", TimeoutConcatInfo.TimeOut1Minute, token);
            // The guard comes from the static _databaseSemaphore with a one-minute timeout. If its
            // token is already cancelled, the save stops before any transaction is begun.
            if (dis.Token.IsCancellationRequested)
            {
                return res.AddErrorTokenIsCancelled();
            }
            //-------------------------
            if (autoTran)
            {
                res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
            }
            //-------------------------
            transactionHasBeenCreated = true;
            // The flag is set only after the begin step, so a cancellation or an exception before
            // or during that step skips settling. The repository gets a single try.
            res.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.TicketTarget.SaveAsync(this, 1, token, tranName));
            //-------------------------

        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            res.AddReturnedValue(ex);
        }
        finally
        {
            // The using declaration ends with the try block, so the guard is already released when
            // the transaction is settled here.
            if (autoTran && transactionHasBeenCreated)
            {
                res.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, res.HasError, true));
            }

        }
        return res;
    }
    #endregion
    /// <summary>
    /// Static with one slot, so SaveAsync calls from every instance and every context run one at a
    /// time.
    /// </summary>
    private static SemaphoreSlim _databaseSemaphore = new(1, 1);

    public static Task<TicketTargetBusiness> GetAsync(string contextGuid, string name, CancellationToken token = default, string tranName = "")
    {
        return ClsCache.GetCache(contextGuid).CacheRepository.TicketTarget.GetAsync(name, token, tranName);
    }

    public static Task<TicketTargetBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
    {

        return ClsCache.GetCache(contextGuid).CacheRepository.TicketTarget.GetAsync(guid, token, tranName);


    }
    /// <summary>
    /// اگر بپاس بشود لیست برگردانده میشود
    /// </summary>
    /// <param name="tranName"></param>
    /// <returns></returns>
    public static Task<IEnumerable<TicketTargetReportBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
    {
        // Returns TicketTargetReportBusiness rows. The status filter defaults to true and is
        // passed to the repository unchanged, including null.
        return ClsCache.GetCache(contextGuid).CacheRepository.TicketTarget.GetAllReportAsync(status, token, tranName);
    }
}
