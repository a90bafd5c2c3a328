/*
 * Stores and loads entities of type T in a SQLite table whose rows are type U, with
 * subclass-supplied mappers converting each way using the context Guid. Each write maps first,
 * then holds Locks.DbSemaphore only around the SQLite call, so mapping runs outside the lock.
 * Failures are logged through WebErrorLog: adds rethrow, reads return null, and the save and
 * remove methods return a ReturnedSaveFuncInfo holding the exception. After Dispose, the Add, Get,
 * Save and RemoveAll methods throw ObjectDisposedException, while SaveRangeAsync returns it inside
 * its result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using SQLite;

namespace EntityCache.Persistence
{
    /// <summary>
    /// T is the in-memory entity and U the stored row; U needs a parameterless constructor because
    /// Table&lt;U&gt; and DeleteAllAsync&lt;U&gt; build rows through it.
    /// </summary>
    public abstract class PersistenceNoGuidRepository<T, U> : INoGuidRepository<T>, IDisposable
        where U : class, new()
        where T : class, IHasContext
    {
        //-------------------------------------
        public abstract IItemAsyncMapper<U, T> MapFromDatabase { get; }
        //-------------------------------------
        public abstract IItemAsyncMapper<T, U> MapToDatabase { get; }
        //-------------------------------------
        public bool IsDisposed { get; private set; }
        //-------------------------------------
        protected SQLiteAsyncConnection AsyncConnection { get; private set; }
        //-------------------------------------
        public Task<int> DbCountAsync(bool? status, string tranName)
        {
            // Counts every row of U; status and tranName are not applied, so the result is never
            // filtered.
            return AsyncConnection.Table<U>().CountAsync();
        }

        //-------------------------------------
        public WebContextHolder Context { get; private set; }

        /// <summary>
        /// Null when Context is null, and that null is then passed as the Guid to every mapper
        /// call.
        /// </summary>
        public string ContextGuid => Context?.Guid;

        //-------------------------------------
        public PersistenceNoGuidRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            // The connection comes from the caller, but Dispose closes it, so the repository takes
            // ownership once constructed.
            Context = context;
            AsyncConnection = asyncConnection;
        }

        public async Task AddAsync(T item)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // Mapping happens before the semaphore is taken, so a slow mapper doesn't
                    // block other database writers.
                    var temp = await MapToDatabase.MapAsync(ContextGuid, item);
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        await AsyncConnection.InsertAsync(temp);
                    }
                    finally
                    {
                        // Releasing in finally keeps a failing insert from leaving the shared
                        // semaphore held and stalling every later write.
                        Locks.DbSemaphore.Release();
                    }
                }

                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    // Rethrown after logging, so callers of the add methods see the failure,
                    // unlike the save methods.
                    throw;
                }
            }
        }

        //-------------------------------------
        public async Task AddRangeAsync(IEnumerable<T> items)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // The whole sequence is mapped in one call before the lock; an empty sequence
                    // reaches InsertAllAsync as an empty list.
                    var temps = await MapToDatabase.MapListAsync(ContextGuid, items);
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        await AsyncConnection.InsertAllAsync(temps);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    throw;
                }
            }
        }

        //-------------------------------------
        public virtual async Task<IEnumerable<T>> GetAllAsync(string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // Loads the entire U table into memory, then maps the list back to T.
                    return await MapFromDatabase.MapListAsync(ContextGuid, await AsyncConnection.Table<U>().ToListAsync());
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                // Reached only after a logged exception, so callers must tell null (failure) apart
                // from an empty result.
                return null;
            }
        }

        //-------------------------------------
        public virtual async Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    // A null item returns a Fatal entry at once, with no logging and no retry.
                    if (item == null)
                    {
                        ret.AddReturnedValue(ReturnedState.Fatal, "مقدار ورودی تهی");
                        return ret;
                    }
                    var temp = await MapToDatabase.MapAsync(ContextGuid, item);
                    if (temp == null)
                    {
                        // A mapper returning null is treated the same way, as a Fatal result
                        // without a retry.
                        ret.AddReturnedValue(ReturnedState.Fatal, "مقدار تهی بعداز  مپ کردن ورودی");
                        return ret;
                    };

                    try
                    {
                        await Locks.DbSemaphore.WaitAsync();
                        // InsertOrReplace overwrites any existing row with the same primary key,
                        // so saving an item twice updates it instead of duplicating it.
                        await AsyncConnection.InsertOrReplaceAsync(temp);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }

                    // Success returns a fresh empty result rather than ret.
                    return new ReturnedSaveFuncInfo();
                }
                catch (Exception ex)
                {
                    // Each failure waits one second, decrements and recurses, so tryCount 2 gives
                    // attempts with 2, 1, 0 and -1, four in all, and only the last failure is
                    // logged; the item is mapped again on every attempt.
                    if (tryCount >= 0)
                    {
                        await Task.Delay(1000);
                        return await SaveAsync(item, --tryCount, tranName);
                    }

                    // The item is serialised into the log entry so the failed data can be
                    // inspected.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "Data:" + Json.ToStringJson(item));
                    return new ReturnedSaveFuncInfo(ex);
                }
            }
        }

        //-------------------------------------
        public virtual async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            // Tracks how far the method got, for the error log: 2 means mapping failed, 3 waiting
            // for the lock, 4 starting the transaction, 5 inside the row loop, and 7 the loop
            // finished.
            var line = 0;
            try
            {
                line++;
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                line++;
                var temps = await MapToDatabase.MapListAsync(ContextGuid, items);
                line++;
                await Locks.DbSemaphore.WaitAsync();
                try
                {
                    line++;
                    // All rows go through one transaction, so a failure on any row rolls back the
                    // whole batch instead of leaving part of it saved.
                    await AsyncConnection.RunInTransactionAsync(tran => 
                    {
                        line++;
                        foreach (var temp in temps)
                        {
                            tran.InsertOrReplace(temp);
                        }
                        // Jumps straight to 7 to mark that every row was written.
                        line = 7;
                    });
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
            }
            catch (Exception ex)
            {
                // Errors are returned in the result, never thrown, including
                // ObjectDisposedException; tryCount is not used for retries here.
                ret.AddReturnedValue(ex);
                WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("Line:{0}", line));
            }

            return ret;
        }

        //-------------------------------------
        public virtual async Task<ReturnedSaveFuncInfo> RemoveAllAsync(short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        // Deletes every row of U regardless of context.
                        await AsyncConnection.DeleteAllAsync<U>();
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }

                    return new ReturnedSaveFuncInfo();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return new ReturnedSaveFuncInfo(ex);
                }
            }
        }

        //-------------------------------------
        async Task<IEnumerable<T>> INoGuidRepository<T>.GetAllAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            // The monitor is named with T's type so the trace shows which repository ran the read.
            using (var monitor = new JaegerMonitor("GetAllAsync", string.Format("PersistenceRepository.GetAll_{0}", typeof(T))))
            {
                try
                {
                    return await MapFromDatabase.MapListAsync(ContextGuid, await AsyncConnection.Table<U>().ToListAsync());
                }
                catch (ThreadAbortException)
                {
                    // ThreadAbortException is rethrown unlogged; every other exception is logged
                    // and yields null.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return null;
            }
        }

        //-------------------------------------
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method above that takes only the transaction name.
        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName = null) => DbCountAsync(status, tranName);
        /// <summary>
        /// The token is dropped, so these calls cannot be cancelled through it.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount, CancellationToken token, string tranName = null) => SaveAsync(item, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount, CancellationToken token, string tranName = null) => SaveRangeAsync(items, tryCount, tranName);

        public virtual void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // The flag is set before closing so a second Dispose returns early.
                IsDisposed = true;
                AsyncConnection?.CloseAsync();
                // Cleared so the connection isn't closed twice; members that skip the disposed
                // check, such as DbCountAsync, then have no connection to use.
                AsyncConnection = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
