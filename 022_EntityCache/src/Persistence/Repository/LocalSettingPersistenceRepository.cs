/*
 * Keeps key/value settings in a SQLite LocalSetting table on top of PersistenceNoGuidRepository,
 * finding and deleting rows by Key. Reads return the Value as a string, with GetAsync awaiting the
 * query and Get blocking on it; writes are passed to the inherited SaveAsync, and deletes take the
 * shared Locks.DbSemaphore and retry after a one-second pause while tryCount lasts. Get, GetAsync,
 * SaveAsync, RemoveAsync and RemoveRangeAsync each check IsDisposed first, and the reads and
 * deletes each run under a JaegerMonitor that is disposed when they finish. Dispose clears the
 * nested Key/Value mapper that MapFromDatabase and MapToDatabase expose.
 */
using System.Threading;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    /// <summary>
    /// Rows are addressed by Key, so every lookup and delete in this class filters on
    /// LocalSetting.Key.
    /// </summary>
    internal class LocalSettingPersistenceRepository : PersistenceNoGuidRepository<LocalSettingBusiness, LocalSetting>, ILocalSettingRepository
    {
        public LocalSettingPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        public async Task<string> GetAsync(string key, string tranName = "")
        {
            if (IsDisposed) throw new System.ObjectDisposedException(GetType().Name);
            // The monitor is disposed in the finally block whether the query returns or throws.
            var monitor = new JaegerMonitor();
            try
            {
                // Three outcomes: a matching row's Value, an empty string when no row matches or
                // its Value is null, and null when the query throws, so callers can tell a failed
                // read (null) from a missing key ("").
                return (await AsyncConnection.Table<LocalSetting>().FirstOrDefaultAsync(x => x.Key == key))?.Value ??
                       "";
            }
            catch (System.Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
                return null;
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        public string Get(string key, string tranName = "")
        {
            if (IsDisposed) throw new System.ObjectDisposedException(GetType().Name);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // AsyncContext.Run blocks the calling thread until the query task finishes,
                    // then the result is read as in GetAsync; for a key with no row, Run yields
                    // null, ?.Value gives null and the method returns "".
                    return Nito.AsyncEx.AsyncContext.Run(() =>
                        AsyncConnection.Table<LocalSetting>().FirstOrDefaultAsync(x =>
                            x.Key == key))?.Value ?? "";
                }
                catch (System.Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                    // As in GetAsync, null signals a failed query rather than a missing key.
                    return null;
                }
            }
        }

        public Task<ReturnedSaveFuncInfo> SaveAsync(string name, string value, short tryCount = 2,
            string tranName = "")
        {
            if (IsDisposed) throw new System.ObjectDisposedException(GetType().Name);
            // The business object takes its context Guid from ClsCache for this repository's
            // ContextGuid; the write itself and the use of tryCount are left to the inherited
            // SaveAsync overload.
            return SaveAsync(new LocalSettingBusiness(ClsCache.GetCache(ContextGuid).ContextGuid)
                {Key = name, Value = value}, tryCount, tranName);
        }

        public async Task<ReturnedSaveFuncInfo> RemoveAsync(string name, short tryCount = 2, string tranName = "")
        {
            if (IsDisposed) throw new System.ObjectDisposedException(GetType().Name);
            var monitor = new JaegerMonitor();
            try
            {
                // The semaphore is held only around the delete and released in the inner finally
                // before the catch runs, so a retry can take it again instead of waiting on
                // itself.
                await Locks.DbSemaphore.WaitAsync();
                try
                {
                    // Every row with this Key is deleted; a key with no rows deletes nothing and
                    // still counts as success.
                    await AsyncConnection.Table<LocalSetting>().DeleteAsync(x => x.Key == name);
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }

                // A ReturnedSaveFuncInfo built without an exception is the success result.
                return new ReturnedSaveFuncInfo();
            }
            catch (System.Exception ex)
            {
                // Each retry waits one second and lowers tryCount by one, so the default of 2
                // gives at most three attempts. The retry's result is returned, and only the
                // last failed attempt logs its exception and reports failure.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await RemoveAsync(name, (short) (tryCount - 1), tranName);
                }

                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new ReturnedSaveFuncInfo(ex);
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(IEnumerable<LocalSettingBusiness> items,
            short tryCount = 2,
            string tranName = "")
        {
            if (IsDisposed) throw new System.ObjectDisposedException(GetType().Name);
            var monitor = new JaegerMonitor();
            try
            {
                await Locks.DbSemaphore.WaitAsync();
                try
                {
                    // All deletes run in one transaction, so if any of them throws the transaction
                    // is rolled back and no keys are removed before the retry.
                    await AsyncConnection.RunInTransactionAsync(tran =>
                    {
                        // Rows are matched by each item's Key only, not its Value; an empty items
                        // sequence commits an empty transaction and returns success.
                        foreach (var item in items)
                            tran.Table<LocalSetting>().Delete(x => x.Key == item.Key);
                    });
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }

                return new ReturnedSaveFuncInfo();
            }
            catch (System.Exception ex)
            {
                // Same retry scheme as RemoveAsync: the whole transaction is tried again with
                // tryCount lowered by one, and items is enumerated afresh on each attempt.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await RemoveRangeAsync(items, (short) (tryCount - 1), tranName);
                }

                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new ReturnedSaveFuncInfo(ex);
            }
            finally
            {
                monitor?.Dispose();
            }
        }

        public bool IsDisposed { get; private set; }

        public override void Dispose()
        {
            try
            {
                // Repeated calls return here, so base.Dispose runs at most once.
                if (IsDisposed) return;
                IsDisposed = true;
                // Clearing Mapper makes MapFromDatabase and MapToDatabase return null from now on.
                Mapper = null;
                base.Dispose();
            }
            catch (System.Exception exp)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }

        public override IItemAsyncMapper<LocalSetting, LocalSettingBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<LocalSettingBusiness, LocalSetting> MapToDatabase => Mapper;

        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// One class serves both directions, copying only Key and Value.
        /// </summary>
        private class mapper : IItemAsyncMapper<LocalSettingBusiness, LocalSetting>,
            IItemAsyncMapper<LocalSetting, LocalSettingBusiness>
        {
            public async Task<LocalSetting> MapAsync(string contextGuid, LocalSettingBusiness source,
                LocalSetting destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    // A null source gives null whatever destination was passed; a supplied
                    // destination is otherwise overwritten in place.
                    if (source == null) return destination = null;
                    if (destination == null)
                        destination = new LocalSetting();
                    destination.Key = source.Key;
                    destination.Value = source.Value;
                }
                catch (System.Exception exp)
                {
                    // Errors are logged and the partly filled destination is returned instead of
                    // an exception.
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                }

                return destination;
            }

            public async Task<LocalSettingBusiness> MapAsync(string contextGuid, LocalSetting source,
                LocalSettingBusiness destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null) return destination = null;
                    if (destination == null)
                        destination = new LocalSettingBusiness(contextGuid);
                    // ContextGuid is assigned even to a supplied destination, so a reused object
                    // takes the caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.Key = source.Key;
                    destination.Value = source.Value;
                }
                catch (System.Exception exp)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(exp);
                }

                return destination;
            }

            public Task<List<LocalSetting>> MapListAsync(string contextGuid, IEnumerable<LocalSettingBusiness> source,
                List<LocalSetting> destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
            {
                // List mapping goes to MapperUtilities.MapListAsync with this mapper as the item
                // mapper and any destination list passed through.
                return
                    MapperUtilities.MapListAsync<LocalSettingBusiness, LocalSetting>(source, contextGuid, this,
                        destination,
                        tranName);
            }

            public Task<List<LocalSettingBusiness>> MapListAsync(string contextGuid, IEnumerable<LocalSetting> source,
                List<LocalSettingBusiness> destination = null,
                string tranName = "", System.Threading.CancellationToken token = default)
            {
                return
                    MapperUtilities.MapListAsync<LocalSetting, LocalSettingBusiness>(source, contextGuid, this,
                        destination,
                        tranName);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public string Get(string key, CancellationToken token, string tranName = null) => Get(key, tranName);
        public Task<string> GetAsync(string key, CancellationToken token, string tranName = null) => GetAsync(key, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAsync(string name, short tryCount, CancellationToken token, string tranName = null) => RemoveAsync(name, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> SaveAsync(string name, string value, short tryCount, CancellationToken token, string tranName = null) => SaveAsync(name, value, tryCount, tranName);

    }
}
