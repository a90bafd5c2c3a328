/*
 * Defines a log entry whose saves go through a batching watcher. A save validates the entry, makes
 * sure it has a Guid and queues it in the CollectionWatcher held by the context's
 * BusinessAggregator.LogBusiness. That watcher's DataReady event hands the queued list back to
 * SaveRangeAsync. Reads, filtered reads and date-based deletes go through
 * ClsCache.GetCache(contextGuid).CacheRepository.ILog. The delete opens and ends its own
 * transaction when no transaction name is supplied.
 */
using EntityCache.Interfaces;
using Newtonsoft.Json;
using Ninject;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    using System.Linq;
    using Core;
    using Mapping.BusinessMappers;

    public class LogBusiness : IObserver,IDisposable, ILog, IHasContext
    {
        /// <summary>
        /// Null until ConfigWatcher creates it, and null again after Dispose. SaveAsync_ always
        /// queues into the watcher on the context's BusinessAggregator.LogBusiness, not into a
        /// watcher on the entry it is saving.
        /// </summary>
        internal CollectionWatcher<Guid, LogBusiness> _watcher = null;

        public static int DbCount { get; }

        public DateTime DateM { get; set; } = DateTime.Now;
        public Guid Guid { get; set; } = Guid.NewGuid();
        public DateTime Modified { get; set; } = DateTime.Now;
        public bool Status { get; set; } = true;

        public LogBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
            ClsCache.GetCache(contextGuid)?.Subscribe(this);
        }

        public bool IsDisposd { get; set; } 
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
            catch (Exception exc)
            {
                Serilog.Log.Error(exc, "");
                throw;
            }
        }


        public string Message { get; set; }
        public string UserDescription { get; set; }
        public LogPartEnum LogPart { get; set; }

        public string ContextGuid { get; set; }


        internal void ConfigWatcher(string contextGuid)
        {
            try
            {
                if (_watcher == null)
                {
                    // The timing values and the mapper are passed by name. The DataReady handler
                    // is attached only when the watcher is first created, which keeps one handler
                    // per watcher.
                    _watcher = new CollectionWatcher<Guid, LogBusiness>(tickTime: 30000, waitInTickToCallDataReady: 100, mapper: LogMapper.Instance);
                    _watcher.DataReady += _watcher_DataReady;
                }
            }
            catch (Exception exc)
            {
                Serilog.Log.Error(exc, "");
                throw;
            }
        }

        /// <summary>
        /// line marks progress so that a failure is logged with the step reached; only the order of
        /// its values 1, 2, 6 and 7 matters. A null or empty list returns without doing anything.
        /// </summary>
        private async Task _watcher_DataReady(object sender, List<LogBusiness> e)
        {
            var line = 1;
            using (var monitor = new JaegerMonitor())
                try
                {
                    line = 2;


                    if (e == null || !e.Any())
                        return;

                    line = 6;
                    if (ClsCache.GetCache(e.FirstOrDefault()?.ContextGuid)?.CacheRepository == null)
                        return;
                    line = 7;
                    await LogBusiness.SaveRangeAsync(e);
                    return;
                }
                catch (Exception exc)
                {
                    Serilog.Log.Error(exc, $"Error in Line {line}");
                    throw;
                }
        }
        /// <summary>
        /// Returns the result only when both rules pass. Otherwise the raised exception is logged
        /// here and rethrown, so callers must expect a throw rather than an error entry in the
        /// result.
        /// </summary>
        public ReturnedSaveFuncInfo CheckValidation()
        {
            try
            {
                var ret = new ReturnedSaveFuncInfo();

                // Dates before PacketParser.Utilities.MinValidDateTime and an empty message are collected as
                // errors, then throwExceptionIfError raises them together.
                if (DateM < PacketParser.Utilities.MinValidDateTime)
                    ret.AddReturnedValue(ReturnedState.Error, "تاریخ نامعتبر است", "");
                if (string.IsNullOrEmpty(Message))
                    ret.AddReturnedValue(ReturnedState.Error, "پیغام نمیتواند خالی باشد", "");

                ret.throwExceptionIfError();
                return ret;
            }
            catch (Exception exc)
            {
                Serilog.Log.Error(exc, "");
                throw;
            }
        }

        public Task<ReturnedSaveFuncInfo> SaveAsync()
        {
            // Task.Run moves validation and the watcher hand-off onto the thread pool. The
            // returned task completes when SaveAsync_ finishes awaiting the watcher's Add.
            return Task.Run(() => SaveAsync_());
        }

        private async Task<ReturnedSaveFuncInfo> SaveAsync_()
        {
            var result = CheckValidation();
            using (var monitor = new JaegerMonitor())
            {
                int line = 0;
                try
                {
                    line = 1;
                    if (Guid == Guid.Empty)
                        Guid = Guid.NewGuid();

                    line = 2;

                    if (result.HasError)
                        return result;

                    line = 3;

                    // The cache is read once into c and reused for both calls below. If it is
                    // null, the entry is not queued and the result carries the cancelled-token
                    // error.
                    var c = ClsCache.GetCache(ContextGuid);
                    if (c == null)
                        return result.AddErrorTokenIsCancelled();

                    c.BusinessAggregator.LogBusiness.ConfigWatcher(ContextGuid);
                    line = 4;
                    await c.BusinessAggregator.LogBusiness._watcher.Add(Guid, this);
                }
                catch (Exception exc)
                {
                    // Logs the step reached and looks the cache up again to report whether it was
                    // missing or disposed; ?? true counts a missing cache as disposed. The
                    // exception is then stored in result, so the task still completes normally.
                    Serilog.Log.Error(exc, $"Line:{line}//ClsCache.GetCache(ContextGuid) is null:{ClsCache.GetCache(ContextGuid) == null}//ClsCache.GetCache(ContextGuid) is disposed:{ClsCache.GetCache(ContextGuid)?.IsDisposed ?? true}");
                    result.AddReturnedValue(exc, "", "SaveAsync_");
                }
            }

            return result;
        }

        /// <summary>
        /// Awaits each item's SaveAsync in order and merges the results. An empty list returns the
        /// fresh result with nothing added. A null list makes the foreach throw, and that exception
        /// is logged and added to the result like any other.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<LogBusiness> list, Int16 tryCount = 5, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var item in list)
                    ret.AddReturnedValue(await item.SaveAsync());
            }
            catch (Exception exc)
            {
                Serilog.Log.Error(exc, "");
                ret.AddReturnedValue(exc, "");
            }
            return ret;
        }

        public static Task<IEnumerable<LogBusiness>> GetAllAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ILog.GetAllAsync(status, token, tranName);
        }

        public static Task<LogBusiness> GetAsync(string contextGuid, Guid guid, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ILog.GetAsync(guid, token, tranName);
        }

        public static void CreateLog(string contextGuid, string message, string userDescription, LogPartEnum Part)
        {
            if (string.IsNullOrEmpty(contextGuid))
                throw new NullReferenceException(nameof(contextGuid));
              
            // The task from CreateLogAndSave_ is discarded, so neither its bool nor any fault
            // reaches the caller.
            Task.Run(() => CreateLogAndSave_(contextGuid, message, userDescription, Part));
        }

        /// <summary>
        /// For example, a clean save gives HasError false, so the method returns false. A save
        /// whose result holds an error returns true. A caught exception is logged and also returns
        /// false.
        /// </summary>
        static async Task<bool> CreateLogAndSave_(string contextGuid, string message, string UserDescription, LogPartEnum Part)
        {
            using (var monitor = new JaegerMonitor())
            {
                var line = 0;
                try
                {
                    var item = new LogBusiness(contextGuid);
                    item.Guid = Guid.NewGuid();
                    item.DateM = DateTime.Now;
                    item.LogPart = Part;
                    item.Message = message;
                    item.UserDescription = UserDescription;

                    line = 2;
                    var result = await item.SaveAsync();
                    line = 3;              
                    return result.HasError;
                }
                catch (ThreadAbortException)
                {
                    // Rethrown without logging so that the general handler below does not record
                    // it.
                    throw;

                }
                catch (Exception exc)
                {
                    Serilog.Log.Error(exc, $"Line:{line}//ContexGuid:{contextGuid??"Null!!"}");
                    return false;
                }
            }
        }

        static SemaphoreSlim _databaseSemaphore = new SemaphoreSlim(1, 1);

        /// <summary>
        /// Example: with tranName "", autoTran is true and a new Guid string names a transaction
        /// that is begun, used for the delete and ended in finally. With a caller's name such as
        /// "t1", the delete joins that transaction and this method neither begins nor ends it.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> RemoveAllByDateAsync(string contextGuid, DateTime Date, Int16 tryCount = 10, CancellationToken token = default, string tranName = "")
        {
            bool autoTran = string.IsNullOrEmpty(tranName);
            if (autoTran == true)
                tranName = System.Guid.NewGuid().ToString();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                if (autoTran)
                    ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).GlobalDatabaseManager.BeginTransactionAsync(tranName));

                ret.AddReturnedValue(await ClsCache.GetCache(contextGuid).CacheRepository.ILog.RemoveAllByDateAsync(Date, tryCount, token, tranName));

            }
            catch (Exception exc)
            {
                Serilog.Log.Error(exc, "");
                ret.AddReturnedValue(exc, "");
            }
            finally
            {
                if (autoTran == true)
                    ret.AddReturnedValue(await ClsCache.TransactionDestiny(contextGuid, tranName, isRollBack: ret.HasError, true));
            }
            return ret;
        }

        /// <summary>
        /// Takes the same arguments as GetAllAsync but reads through GetAllWithOutCacheAsync. Like
        /// the other static getters, it uses GetCache's result without a null check, so a cache
        /// must exist for contextGuid.
        /// </summary>
        public static Task<IEnumerable<LogBusiness>> GetAllWithOutCatchAsync(string contextGuid, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return ClsCache.GetCache(contextGuid).CacheRepository.ILog.GetAllWithOutCacheAsync(status, token, tranName);
        }

        public static async Task<bool> ClearLogs(string contextGuid, CancellationToken token = default)
        {
            using (var monitor = new JaegerMonitor())
                try
                {
                    // Only token is passed by name. tryCount keeps its default of 10 and tranName
                    // stays empty, so the delete runs in its own transaction.
                    await RemoveAllByDateAsync(contextGuid, DateTime.Now, token: token);
                    return true;

                }
                catch (Exception exc)
                {
                    Serilog.Log.Error(exc, "");
                    throw;
                }
        }

        public static async Task<IEnumerable<LogBusiness>> GetAllAsync(string contextGuid, LogPartEnum part, bool? status = true, CancellationToken token = default, string tranName = "")
        {
            return await ClsCache.GetCache(contextGuid).CacheRepository.ILog.GetAllAsync(part, status, token, tranName);
        }
    }
}
