/*
 * Holds one log entry and saves it in batches rather than directly. SaveAsync validates the entry
 * and adds it to a CollectionWatcher kept on the context's BusinessAggregator.LogBusiness
 * instance, creating that watcher on first use. The watcher raises DataReady with the queued
 * entries, and _watcher_DataReady sends them through SaveRangeAsync. Static helpers read, filter
 * and delete rows through the context cache's ILog repository, and CreateLog builds and saves an
 * entry on the thread pool without the caller waiting.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business;

public class LogBusiness : EntityCache.Interfaces.IObserver, IDisposable, ILog, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext
{
    #region Properties

    public static int DbCount { get; }
    #endregion
    #region dispose

    /// <summary>
    /// Stores the context key and subscribes this instance to that context's cache. When ClsCache
    /// has no cache for the key, the null-conditional skips the subscription and construction still
    /// succeeds.
    /// </summary>
    public LogBusiness(string contextGuid)
    {
        ContextGuid = contextGuid;
        ClsCache.GetCache(contextGuid)?.Subscribe(this);
    }

    public bool IsDisposd { get; set; }
    /// <summary>
    /// IsDisposd makes the body run at most once. The handler is detached before the watcher is
    /// disposed, and the field is cleared so that a later ConfigWatcher call would build a new
    /// watcher.
    /// </summary>
    public void Dispose()
    {
        try
        {
            if (IsDisposd)
                return;
            IsDisposd = true;
            if (_watcher != null)
            {
                _watcher.DataReady -= _watcher_DataReady;
                _watcher.Dispose();
            }
            _watcher = null;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }
    }
    #endregion


    #region DateM hasModified Stuff



    public DateTime DateM { get; set; } = DateTime.Now;

    public System.Guid Guid { get; set; } = System.Guid.NewGuid();

    public DateTime Modified { get; set; } = DateTime.Now;

    public bool Status { get; set; } = true;

    #endregion

    public string Message { get; set; }
    public string UserDescription { get; set; }
    public LogPartEnum LogPart { get; set; }

    public string ContextGuid { get; set; }

    internal PacketParser.CollectionWatcher<System.Guid, LogBusiness> _watcher;

    private static SemaphoreSlim _databaseSemaphore = new(1, 1);

    internal void ConfigWatcher(string contextGuid)
    {
        try
        {
            // Repeated saves reuse one watcher. Without this check, each call would attach the
            // handler again and every batch would be handled once per attachment.
            if (this._watcher == null)
            {
                this._watcher = new CollectionWatcher<Guid, LogBusiness>(30000, 100, EntityCache.Mapping.BusinessMappers.LogMapper.Instance);
                _watcher.DataReady += _watcher_DataReady;
            }
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }
    }

    private async Task _watcher_DataReady(object sender, List<LogBusiness> e)
    {
        int Line = 1;
        using var monito = new PacketParser.Entities.JaegerMonitor();
        try
        {
            Line = 2;
            if (e == null || e.Any() == false)
                return;
            Line = 6;
            // The first entry's context decides for the whole batch. If that context has no cache
            // or no CacheRepository, the method returns and no entry in the list is saved.
            if (ClsCache.GetCache(e.FirstOrDefault()?.ContextGuid)?.CacheRepository == null)
                return;
            Line = 7;
            await LogBusiness.SaveRangeAsync(e);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, $"Error in Line {Line}");
            throw;
        }
    }
    /// <summary>
    /// A DateM earlier than MinValidDateTime and an empty Message each add a Warning with a fixed
    /// message. The result then passes through throwExceptionIfError, and any exception is logged
    /// and rethrown.
    /// </summary>
    public PacketParser.BusinessLayer.ReturnedSaveFuncInfo CheckValidation()
    {
        try
        {
            PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new();
            if (this.DateM < PacketParser.Utilities.MinValidDateTime)
                ret.AddReturnedValue(PacketParser.Entities.ReturnedState.Warning, "تاریخ نامعتبر است");
            if (string.IsNullOrEmpty(this.Message))
                ret.AddReturnedValue(PacketParser.Entities.ReturnedState.Warning, "پیغام نمیتواند خالی باشد");

            ret.throwExceptionIfError();
            return ret;
        }
        catch (Exception ex)
        {

            Serilog.Log.Error(ex, "");
            throw;
        }

    }

    #region task

    public Task<ReturnedSaveFuncInfo> SaveAsync() =>
        Task.Run(SaveAsync_);

    private async Task<ReturnedSaveFuncInfo> SaveAsync_()
    {
        // Validation runs before the try block, so an exception from it leaves the task rather
        // than being added to the returned result.
        PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = CheckValidation();
        using var monito = new PacketParser.Entities.JaegerMonitor();
        int line = 0;
        try
        {
            line = 1;
            if (this.Guid == Guid.Empty)
                this.Guid = System.Guid.NewGuid();
            line = 2;
            if (ret.HasError)
                return ret;
            line = 3;
            if (ClsCache.GetCache(this.ContextGuid) == null)
            {
                return ret.AddErrorTokenIsCancelled();
            }
            line = 3;
            // Targets the context's shared LogBusiness rather than this entry, so all entries of
            // one context share one watcher keyed by Guid. ConfigWatcher must run before Add
            // because that watcher field starts out null.
            ClsCache.GetCache(this.ContextGuid).BusinessAggregator.LogBusiness.ConfigWatcher(this.ContextGuid);
            line = 4;
            await ClsCache.GetCache(this.ContextGuid).BusinessAggregator.LogBusiness._watcher.Add(this.Guid, this);
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, $"Line:{line}//ClsCache.GetCache(ContextGuid) is null:{ClsCache.GetCache(this.ContextGuid) == null}//ClsCache.GetCache(ContextGuid) is disposed:{ClsCache.GetCache(this.ContextGuid)?.IsDisposed ?? true}");
            ret.AddReturnedValue(ex);
        }
        return ret;
    }


    /// <summary>
    /// Saves items one at a time in list order and merges each SaveAsync result into one. An
    /// exception ends the loop and leaves later items unsaved; it is recorded in the result instead
    /// of being thrown.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<LogBusiness> list, short tryCount = 5, string tranName = "")
    {
        PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new();
        try
        {

            foreach (var item in list)
                ret.AddReturnedValue(await item.SaveAsync());

        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        return ret;
    }
    #endregion

    #region InterFase

    public static Task<IEnumerable<LogBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "") =>
        ClsCache.GetCache(contextGuid).CacheRepository.ILog.GetAllAsync(status, token, tranName);

    public static Task<LogBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "") =>
         ClsCache.GetCache(contextGuid).CacheRepository.ILog.GetAsync(guid, token, tranName);

    /// <summary>
    /// Only a null or empty context key is rejected here, and that happens synchronously. The save
    /// runs in a task that is never awaited, so the caller gets no result and does not learn
    /// whether it failed.
    /// </summary>
    public static void CreateLog(string contextGuid, string message, string userDescription, LogPartEnum Part)
    {
        if (string.IsNullOrEmpty(contextGuid))
            throw new NullReferenceException(nameof(contextGuid));
        Task.Run(() =>
        {
            return CreateLogAndSave_(contextGuid, message, userDescription, Part);
        });

    }
    /// <summary>
    /// Returns result.HasError, so true means the save reported an error. False comes back both on
    /// success and after a logged exception.
    /// </summary>
    private async static Task<bool> CreateLogAndSave_(string contextGuid, string message, string UserDescription, LogPartEnum Part)
    {
        using var monito = new PacketParser.Entities.JaegerMonitor();
        int line = 0;
        try
        {
            var log = new LogBusiness(contextGuid);
            log.Guid = Guid.NewGuid();
            log.DateM = DateTime.Now;
            log.LogPart = Part;
            log.Message = message;
            log.UserDescription = UserDescription;
            line = 2;
            var ret = await log.SaveAsync();
            line = 3;
            return ret.HasError;
        }
        catch (ThreadAbortException)
        {
            throw;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, $"Line:{line}//ContexGuid:{contextGuid ?? "Null!!"}");
        }
        return false;
    }

    public static async Task<ReturnedSaveFuncInfo> RemoveAllByDateAsync(string contextGuid, DateTime Date, short tryCount = 10, CancellationToken token = default, string tranName = "")
    {
        bool autoTran = string.IsNullOrEmpty(tranName);
        if (autoTran)
            tranName = System.Guid.NewGuid().ToString();
        PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new();
        try
        {
            if (autoTran)
                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));
            ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ILog.RemoveAllByDateAsync(Date, tryCount, token, tranName));

        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            ret.AddReturnedValue(ex);
        }
        finally
        {
            if (autoTran)
                ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, ret.HasError, true));
        }
        return ret;
    }




    public static Task<IEnumerable<LogBusiness>> GetAllWithOutCatchAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "") =>
        ClsCache.GetCache(contextGuid).CacheRepository.ILog.GetAllWithOutCacheAsync(status, token, tranName);



    /// <summary>
    /// Returns true whenever RemoveAllByDateAsync completes, without reading its result, because
    /// that method reports failures inside the result instead of throwing.
    /// </summary>
    public async static Task<bool> ClearLogs(string contextGuid, CancellationToken token = default)
    {
        using var monito = new PacketParser.Entities.JaegerMonitor();
        try
        {
            await LogBusiness.RemoveAllByDateAsync(contextGuid, DateTime.Now, 10, token);
            return true;
        }
        catch (Exception ex)
        {
            Serilog.Log.Error(ex, "");
            throw;
        }
    }



    public async static Task<IEnumerable<LogBusiness>> GetAllAsync(string contextGuid, LogPartEnum part, bool? status = true, CancellationToken token = default, string tranName = "") =>
        await (ClsCache.GetCache(contextGuid).CacheRepository.ILog.GetAllAsync(part, status, token, tranName));



    #endregion

}
