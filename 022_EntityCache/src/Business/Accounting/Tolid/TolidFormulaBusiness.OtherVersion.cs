/*
 * Holds a production formula with a title and description that reads and writes itself through the
 * cache repository found by ClsCache.GetCache for its context. It also keeps three in-memory
 * lists: an export order, a materials order and a list of cost entries. Saving and removing open
 * their own transaction when no tranName is given, and close it in finally according to the
 * collected error state; saving also validates first and is serialised per instance through a
 * one-slot semaphore. The two order lists are created lazily from OrderBusiness defaults and
 * reused afterwards. SaveRangeAsync saves many formulas in turn and reports progress.
 */
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.Tolid;
using PacketParser.Entities.Interfaces.Accounting.Tolid.Base;
using PacketParser.EventArgs;
using Serilog;
using SignalRCoreConnectionCore.Services.AccEventSync;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.Tolid;

public class TolidFormulaBusiness : Base.BaseTolidBusiness
{

    #region Properties
    public string Title { get; set; } = "";
    public string Description { get; set; } = "";

    #endregion

    public TolidFormulaBusiness(string contextGuid) : base(contextGuid)
    {
    }

    /// <summary>
    /// Both lookups pass straight to the repository; a non-empty tranName lets the read join a
    /// transaction the caller already holds.
    /// </summary>
    public static Task<IEnumerable<TolidFormulaBusiness>> GetAllAsync(string contextGuid, CancellationToken token = default, string tranName = "")
    => ClsCache.GetCache(contextGuid).CacheRepository.TolidFormula.GetAllAsync(token, tranName);
    public static Task<TolidFormulaBusiness?> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        => ClsCache.GetCache(contextGuid).CacheRepository.TolidFormula.GetAsync(guid, token, tranName);

    #region methods

    public async Task<ReturnedSaveFuncInfo> RemoveAsync(short tryCount = 10, CancellationToken token = default, string tranName = "")
    {
        // A null or empty tranName means the caller has no transaction, so one is created under a
        // fresh Guid name and ended here; with a caller's name the work joins that transaction and
        // leaves it open.
        bool autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
            tranName = Guid.NewGuid().ToString();
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

        try
        {
            if (autoTran)
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Problem);
            // Removes by this instance's Guid, letting the repository retry up to tryCount times.
            ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.TolidFormula.RemoveAsync(Guid, tryCount, token, tranName), ReturnedState.Problem);
        }
        catch (Exception ex)
        { Log.Error(ex, ""); ret.AddReturnedValue(ex); }
        finally
        {
            // Runs after exceptions too, so whenever the transaction was auto-created it is handed
            // to TransactionDestiny together with ret.HasError.
            if (autoTran)
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError), ReturnedState.Problem);
        }

        return ret;
    }
    public async Task<ReturnedSaveFuncInfo> SaveAsync(EnSystem system, CancellationToken token = default, bool awaitOnSemaphore = true, short tryCount = 10, string tranName = "")
    {
        bool autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
            tranName = Guid.NewGuid().ToString();
        ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
        // Stays false until the semaphore is held and the transaction step has run, so a cancelled
        // token or an exception before that point skips TransactionDestiny in finally.
        bool transactionHasBeenCreated = false;
        try
        {
            using SemaphoreUtil dis = await PacketParser.Utilities.GaurdAsync(_databaseSemaphore, awaitOnSemaphore, "TolidFormulaBusiness/SaveAsync", 60000, token);
            // The guard waits on _databaseSemaphore with a 60000 ms limit; its token is checked
            // before any database work, and returning here leaves the flag false.
            if (dis.Token.IsCancellationRequested)
                return ret.AddErrorTokenIsCancelled();
            if (autoTran)
                ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).AccDatabaseManager.BeginTransactionAsync(tranName), ReturnedState.Problem);
            transactionHasBeenCreated = true;
            // Validation runs inside the transaction with isDeleteAction false; on error the
            // method returns before the repository save, and finally ends the transaction with
            // HasError true.
            ret.AddReturnedValue(await CheckValidationAsync(system, false, token, tranName), ReturnedState.Problem);
            if (ret.HasError)
                return ret;
            ret.AddReturnedValue(await ClsCache.GetCache(ContextGuid).CacheRepository.TolidFormula.SaveAsync(this, tryCount, token, tranName), ReturnedState.Problem);
        }
        catch (Exception ex)
        { Log.Error(ex, ""); ret.AddReturnedValue(ex); }
        finally
        {
            if (autoTran & transactionHasBeenCreated)
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(ContextGuid, tranName, ret.HasError), ReturnedState.Problem);
        }
        return ret;
    }
    /// <summary>
    /// ExternalAsp skips validation entirely, other systems defer to the base checks, and
    /// exceptions are logged and added to the result instead of thrown.
    /// </summary>
    public override async Task<ReturnedSaveFuncInfo> CheckValidationAsync(EnSystem system, bool isDeleteAction, CancellationToken token = default, string tranName = "")
    {
        var res = new ReturnedSaveFuncInfo();
        try
        {
            if (system == EnSystem.ExternalAsp) return res;
            res.AddReturnedValue(await base.CheckValidationAsync(system, isDeleteAction, token, tranName));
        }
        catch (Exception ex)
        { Log.Error(ex, ""); res.AddReturnedValue(ex); };
        return res;
    }
    #endregion
    #region Export List

    OrderBusiness? _listExport;
    /// <summary>
    /// One slot and one per instance, so only concurrent saves of the same object wait for each
    /// other.
    /// </summary>
    private readonly SemaphoreSlim _databaseSemaphore = new(1, 1);

    /// <summary>
    /// The first call builds a ProductionProforma order and caches it; later calls return that same
    /// order, ignoring their system and tranName.
    /// </summary>
    public override async Task<OrderBusiness> GetExportListAsync(EnSystem system, string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (_listExport != null) return _listExport;
            _listExport = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system, Document.ProductionProforma, tranName: tranName, token: token);
            return _listExport;
        }
        catch (Exception ex)
        { Log.Error(ex, ""); throw; }
    }
    public override async Task AddExportListAsync(EnSystem system, IEnumerable<OrderDetailBusiness>? lstObjects, bool clearDets = false, string tranName = "", CancellationToken token = default)
    {
        try
        {
            // A null list is a no-op. Errors here are logged and rethrown, as in
            // AddMavadListAsync.
            if (lstObjects == null) return;
            // The input is copied with ToList before being handed over, and clearDets passes
            // through unchanged.
            await (await GetExportListAsync(system, tranName, token)).AddDetListAsync(lstObjects.ToList(), clearDets, system, token);
        }
        catch (ThreadAbortException) { }
        catch (Exception ex)
        { Log.Error(ex, ""); throw; }
    }
    public void ClearExportList()
    {
        try
        {
            // Iterates a ToList copy of ListKala; with no export list or no details it walks an
            // empty list and does nothing.
            foreach (var item in _listExport?.ListKala?.ToList() ?? new List<OrderDetailBusiness>())
                item.Dispose();
        }
        catch (Exception ex)
        { Log.Error(ex, ""); throw; }
    }
    private Task _listExport_OnSumChanged(object arg1, System.EventArgs arg2)
    {
        return RaiseEventAsync();
    }
    #endregion
    #region Mavad LIst

    OrderBusiness? _listMavad;
    public override async Task<OrderBusiness> GetMavadListAsync(EnSystem system, string tranName = "", CancellationToken token = default)
    {
        try
        {
            if (_listMavad != null) return _listMavad;
            _listMavad = await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system, Document.ProductionOtherRequests, tranName: tranName, token: token);
            return _listMavad;
        }
        catch (Exception ex)
        { Log.Error(ex, ""); throw; }
    }
    public override async Task AddMavadListAsync(EnSystem system, IEnumerable<OrderDetailBusiness>? lstObjects, bool clearDets = false, string tranName = "", CancellationToken token = default)
    {
        try
        {
            // Unlike the export list, an empty sequence is skipped as well, so clearDets true with
            // no items leaves existing details in place.
            if (lstObjects?.Any() != true) return;
            await (await GetMavadListAsync(system, tranName, token)).AddDetListAsync(lstObjects.ToList(), clearDets, system, token);
        }
        catch (ThreadAbortException) { }
        catch (Exception ex)
        { Log.Error(ex, ""); throw; }
    }
    public override async Task RemoveFromListMavadAsync(EnSystem system, Guid guid, CancellationToken token = default)
    {
        using JaegerMonitor monitor = new(); try
        {
            // Builds the materials list if it does not exist yet, without a transaction name; an
            // unknown guid returns without raising the event, otherwise the matching detail is
            // disposed and then the event is raised.
            _listMavad ??= await OrderBusiness.GenerateNewWithDefaultsAsync(ContextGuid, system, Document.ProductionOtherRequests, token: token);
            var dt = _listMavad.ListKala.FirstOrDefault(p => p.Guid == guid);
            if (dt == null) return;
            dt.Dispose();
            await RaiseEventAsync(token);
        }
        catch (Exception ex)
        { Log.Error(ex, ""); throw; }
    }
    #endregion
    #region Hazine List

    /// <summary>
    /// The first read creates the list, and every read strips null entries before returning it.
    /// </summary>
    public override IReadOnlyList<IBaseHazineBusiness> HazineList
    {
        get
        {
            _listHazine ??= new();
            _listHazine.RemoveAll(p => p == null);
            return _listHazine;
        }
    }
    private List<TolidFormulaHazineBusiness>? _listHazine;

    public override Task AddHazineListAsync(IEnumerable<IBaseHazineBusiness>? lstObjects, EnSystem system, CancellationToken token = default)
    {
        try
        {
            if (lstObjects == null || !lstObjects.Any()) return Task.CompletedTask;
            // Each non-null item gets this formula's Guid as MasterGuid, replaces any entry with
            // the same Guid so Guids stay unique, and is cast to TolidFormulaHazineBusiness;
            // another IBaseHazineBusiness type throws InvalidCastException, which is logged and
            // rethrown.
            foreach (var obj in lstObjects)
            {
                if (obj == null) continue;
                obj.MasterGuid = Guid;
                _listHazine ??= new();
                var dt = _listHazine.FirstOrDefault(q => q.Guid == obj.Guid);
                if (dt != null)
                    _listHazine.Remove(dt);
                _listHazine.Add((TolidFormulaHazineBusiness)obj);
                // Only the Windows system raises the event, once per added item, without awaiting
                // it.
                if (system == EnSystem.Windows)
                    RaiseEventAsync(token);
            }
        }
        catch (ThreadAbortException) { }
        catch (Exception ex)
        { Log.Error(ex, ""); throw; }
        return Task.CompletedTask;
    }
    /// <summary>
    /// An unknown guid leaves the list unchanged and raises no event.
    /// </summary>
    public override async Task RemoveFromListHazineAsync(Guid guid, CancellationToken token = default)
    {
        using JaegerMonitor monitor = new(); try
        {
            _listHazine ??= new();
            var dt = _listHazine.FirstOrDefault(p => p.Guid == guid);
            if (dt == null) return;
            _listHazine.Remove(dt);
            await RaiseEventAsync(token);
        }
        catch (Exception ex)
        { Log.Error(ex, ""); throw; }
    }
    #endregion

    /// <summary>
    /// Delegates to the repository's GetAllByProductAsync for prdGuid.
    /// </summary>
    public static Task<List<TolidFormulaBusiness>> GetAllByExportPrdGuidAsync(string contextGuid, Guid prdGuid, CancellationToken token = default, string tranName = "")
        => ClsCache.GetCache(contextGuid).CacheRepository.TolidFormula.GetAllByProductAsync(prdGuid, token, tranName);

    /// <summary>
    /// Items are saved one at a time, each with its own automatic transaction, and their results
    /// are gathered in ret; SaveAsync reports failures in its result, so one failing item does not
    /// stop the ones after it.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(EnSystem system, CancellationToken token, IEnumerable<TolidFormulaBusiness>? lst, Action<PercenteCompletedEventArgs>? percentCompleted = null)
    {
        var ret = new ReturnedSaveFuncInfo();
        var invokeToken = new CancellationTokenSource();
        try
        {
            if (lst?.Any() != true) return ret;
            int current = 0;
            foreach (var item in lst)
            {
                int c = current++;
                // Cancellation is checked before each item, returning the results gathered so far.
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
                ret.AddReturnedValue(await item.SaveAsync(system, token));
                if (percentCompleted != null)
                {
                    // Each report gets a fresh token that is cancelled by the next report or after
                    // 60000 ms. current is incremented before reporting, so three items give
                    // counts (3,1), (3,2) and (3,3).
                    invokeToken?.Cancel();
                    invokeToken = new(60000);
                    var invokeTkn = invokeToken.Token;
                    percentCompleted(new PercenteCompletedEventArgs(lst.Count(), current, item.Title, invokeTkn));
                }
            }
        }
        catch (Exception ex)
        { Log.Error(ex, ""); ret.AddReturnedValue(ex); }
        finally
        {
            // Runs even after an early return, a cancellation or an error, and sends one final
            // report on the thread pool without awaiting it, always giving the full count as done;
            // a null or empty list reports 0 of 0.
            if (percentCompleted != null)
            {
                invokeToken?.Cancel();
                invokeToken = new(60000);
                var invokeTkn = invokeToken.Token;
                _ = Task.Run(() => percentCompleted(new PercenteCompletedEventArgs(lst?.Count() ?? 0, lst?.Count() ?? 0, "", invokeTkn)));
            }
        }
        return ret;
    }
}
