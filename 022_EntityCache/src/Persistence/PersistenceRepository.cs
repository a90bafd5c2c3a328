/*
 * Stores entities of type T in a SQLite table of row type U through sqlite-net's async connection,
 * translating in both directions with mappers that a subclass supplies. Reads query the table and
 * pass the rows through MapFromDatabase together with the context Guid. Writes run MapToDatabase
 * first, then hold the shared Locks.DbSemaphore around their inserts, bulk deletes and
 * transactions. Most public methods check IsDisposed, run inside a JaegerMonitor and catch
 * failures, logging them through WebErrorLog and returning null or a ReturnedSaveFuncInfo that
 * holds the exception. Dispose marks the repository dead and closes the connection in the
 * background.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using PacketParser.BusinessLayer;
using System.Threading.Tasks;
using EntityCache.Core;
using Serilog;
using Nito.AsyncEx;

namespace EntityCache.Persistence
{
    /// <summary>
    /// T is the entity callers see and U is the sqlite-net row type; U needs a parameterless
    /// constructor because sqlite-net creates rows itself when reading a table.
    /// </summary>
    public abstract class PersistenceRepository<T, U> : IRepository<T>, INoGuidRepository<T>, IDisposable
        where T : class, IHasJustGuid, IHasContext
        where U : class, IHasJustGuid, new()
    {
        /// <summary>
        /// When true, GetAllAsync casts each row to IHasStatus to filter it, so U must implement
        /// IHasStatus whenever this returns true.
        /// </summary>
        public abstract bool HasStatus { get; }

        public abstract bool HasModified { get; }

        /// <summary>
        /// Turns a stored U row into a T; every read passes Context.Guid as the first argument.
        /// </summary>
        public abstract IItemAsyncMapper<U, T> MapFromDatabase { get; }

        /// <summary>
        /// Turns a T into a U row before any insert; the mapping runs before the semaphore is
        /// taken, so the lock is never held while mapping.
        /// </summary>
        public abstract IItemAsyncMapper<T, U> MapToDatabase { get; }

        /// <summary>
        /// Set to null by Dispose; the IsDisposed checks keep later calls from reaching the null
        /// value.
        /// </summary>
        protected SQLiteAsyncConnection AsyncConnection { get; private set; }

        public Task<int> DbCountAsync(bool? status,string tranName)
        {
            // Counts every row in U's table; the query applies no filter.
            return AsyncConnection.Table<U>().CountAsync();
        }

        public PersistenceRepository(SQLiteAsyncConnection asyncConnection,WebContextHolder context)
        {
            AsyncConnection = asyncConnection;
            // The context Guid stored here is the first argument of every mapper call in this
            // class.
            Context = context;
        }

        public bool IsDisposed { get; private set; }

        public WebContextHolder Context { get; private set; }
        public string ContextGuid
        {
            get
            {
                return Context.Guid;
            }
        }

        public virtual async Task<T> GetAsync(Guid guid,string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            using (JaegerMonitor monitor = new JaegerMonitor("GetAsync", 60000))
            {
                // Breadcrumb that the catch writes into the log, so a failure shows whether the
                // query (1) or the mapping (2) threw.
                int line = 0;
                try
                {
                    line = 1;
                    // FirstOrDefaultAsync yields null when no row has this Guid; that null is
                    // still handed to the mapper.
                    U temp = await AsyncConnection.Table<U>().Where(x => x.Guid == guid).FirstOrDefaultAsync();
                    line = 2;
                    return await MapFromDatabase.MapAsync(Context.Guid, temp, null, "");
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, $"The Line Number Is : {line}");
                    // Any failure, whether in the query or in the mapping, reaches the caller as
                    // null rather than as an exception.
                    return null;
                }
            }
        }

        public virtual T Get(Guid guid,string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            using (JaegerMonitor monitor = new JaegerMonitor("Get", 60000))
            {
                int line = 0;
                try
                {
                    line = 1;
                    // Nito.AsyncEx AsyncContext.Run runs the async query on its own
                    // single-threaded context and blocks until it finishes, giving a synchronous
                    // form of GetAsync with the same steps.
                    U temp = AsyncContext.Run<U>(() => AsyncConnection.Table<U>().Where(x => x.Guid == guid).FirstOrDefaultAsync());
                    line = 2;
                    return AsyncContext.Run<T>(() => MapFromDatabase.MapAsync(Context.Guid, temp, null, ""));

                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e, $"The Line Number Is : {line}");
                    return null;
                }
                
            }
        }

        /// <summary>
        /// Gives the same result as GetAsync: the row is read from the table on every call.
        /// </summary>
        public Task<T> GetFromDatabaseAsync(Guid guid,string tranName)
        {
            return GetAsync(guid, tranName);
        }

        public virtual async Task<IEnumerable<T>> GetAllAsync(bool? status, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            using (new JaegerMonitor("GetAllAsync", $"{nameof(PersistenceRepository<T, U>)}.{nameof(PersistenceRepository<T, U>.GetAllAsync)}_{typeof(T)}", 60000))
            {
                
                try
                {
                    var query = AsyncConnection.Table<U>();
                    // Both conditions must hold. A null status, or a row type without status,
                    // returns every row unfiltered; for example GetAllAsync(false) on a status
                    // table returns only rows whose Status is false.
                    if (HasStatus && status.HasValue)
                    {
                        query = query.Where(q => ((IHasStatus)q).Status == status);
                    }
                    // Mapper and context Guid are read into locals before the await, so the
                    // mapping uses the values captured here.
                    var mapper = MapFromDatabase;
                    var senderHolder = Context.Guid;
                    List<U> result = await query?.ToListAsync();
                    return await mapper.MapListAsync(senderHolder, result, null, "");
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    // A failed query or mapping gives null rather than an empty list, so callers
                    // must check for null.
                    return null;
                }
            }
        }

        public virtual async Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount,string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            using (JaegerMonitor monitor = new JaegerMonitor("SaveAsync",60000))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    // A new entity gets its Guid here, before mapping, so the U row carries it.
                    // The item itself is changed, so the caller sees the Guid, and any retry below
                    // reuses it.
                    if (item.Guid == Guid.Empty)
                    {
                        item.Guid = Guid.NewGuid();
                    }
                    U temp = await MapToDatabase.MapAsync(Context.Guid, item, default(U), "");

                    // The wait comes after mapping and the release sits in finally, so a failed
                    // insert frees the semaphore before the one-second delay and the retry, which
                    // waits for it again.
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        await AsyncConnection.InsertOrReplaceAsync(temp);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                    return ret;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // Each failure waits one second and calls again with tryCount one lower, and
                    // the retried call makes the same check. Tracing tryCount 2: attempts run at
                    // 2, 1, 0 and -1, so there are four tries before the last exception is logged
                    // and returned in ret.
                    if (tryCount >= 0)
                    {
                        await Task.Delay(1000);
                        return await SaveAsync(item, --tryCount, tranName);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    ret.AddReturnedValue(e);
                    return ret;
                }

            }
        }

        public virtual async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
            // The whole sequence is mapped before the lock is taken. This method has no catch, so
            // mapping or database errors reach the caller as exceptions instead of a
            // ReturnedSaveFuncInfo.
            List<U> temps = await MapToDatabase.MapListAsync(Context.Guid, items.ToList(), null, "");

            await Locks.DbSemaphore.WaitAsync();
            try
            {
                // All rows are written in one sqlite-net transaction, which rolls back if any
                // insert throws. An empty sequence runs an empty transaction and still returns an
                // empty result.
                await AsyncConnection.RunInTransactionAsync(tran =>
                {
                    foreach (var temp in temps)
                    {
                        tran.InsertOrReplace(temp);
                    }
                });
            }
            finally
            {
                Locks.DbSemaphore.Release();
            }

            return new ReturnedSaveFuncInfo();
        }

        public Task<IEnumerable<T>> GetAllAsync(string tranName)
        {
            // Forwards with status true, so on a status table only rows whose Status is true are
            // returned; other tables return every row.
            return GetAllAsync(true, tranName);
        }

        public virtual async Task<ReturnedSaveFuncInfo> RemoveAllAsync(short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            using (JaegerMonitor monitor = new JaegerMonitor("RemoveAllAsync",60000))
            {
                
                try
                {
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        // Deletes every row of U's table in one call while holding the shared
                        // semaphore.
                        await AsyncConnection.DeleteAllAsync<U>();
                        return new ReturnedSaveFuncInfo();

                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // The log records the disposed flag and whether the connection is null, so a
                    // close that races this call can be told apart from other failures.
                    WebErrorLog.ErrorLogInstance.StartLog(e, $"IsDisposed:{IsDisposed}//AsyncConnection is null:{AsyncConnection == null}");
                    return new ReturnedSaveFuncInfo(e);
                }
            }
        }

        public virtual async Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items,
                           short tryCount,string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            using (JaegerMonitor monitor = new JaegerMonitor("KeepRangeAsync",  60000))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                int line = 0;
                try
                {
                    line = 1;
                    // Loads every row, keeps its Guid and selects those absent from items.
                    // Example: with rows A, B and C and items {A, C}, only B is deleted. An empty
                    // items sequence selects every row for deletion.
                    var removeList = (await AsyncConnection.Table<U>().ToListAsync()).Select(x => x.Guid).Where(p => !items.Contains(p));
                    line = 2;
                    line = 3;
                    // When nothing is selected for removal, the semaphore is not taken and the
                    // result stays empty.
                    if (removeList?.Count() > 0)
                    {
                        line = 4;
                        await Locks.DbSemaphore.WaitAsync();
                        line = 5;
                        try
                        {
                            line = 6;
                            // All deletes run in one transaction, so a failure part way rolls back
                            // the rows already removed in this call.
                            await AsyncConnection.RunInTransactionAsync(tran =>
                            {
                                foreach (Guid guid in removeList)
                                {
                                    tran.Table<U>().Delete(p => p.Guid == guid);
                                }
                            });
                            line = 7;
                        }
                        finally
                        {
                            Locks.DbSemaphore.Release();
                        }

                        line = 8;
                    }
                    line = 9;
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // line shows which step was reached: 1 means loading the table threw, 4 to 6
                    // mean waiting for the lock or running the delete transaction threw.
                    WebErrorLog.ErrorLogInstance.StartLog(e, $"Line:{line}//AsyncConnection is null:{AsyncConnection == null}//IsDisposed:{IsDisposed}");
                    ret.AddReturnedValue(e);
                }

                return ret;
            }
        }

        public async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount,string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            using (JaegerMonitor monitor = new JaegerMonitor("DeleteRangeAsync",  60000))
            {
                try
                {
                    // A null or empty items sequence skips the lock and the transaction and
                    // returns an empty result.
                    if (items?.Count() > 0)
                    {
                        await Locks.DbSemaphore.WaitAsync();
                        try
                        {
                            await AsyncConnection.RunInTransactionAsync(tran =>
                            {
                                foreach (Guid guid in items)
                                {
                                    // Deletes by Guid one at a time inside a single transaction; a
                                    // Guid that has no row deletes nothing and raises no error.
                                    tran.Table<U>().Delete(p => p.Guid == guid);
                                }
                            });
                        }
                        finally
                        {
                            Locks.DbSemaphore.Release();
                        }
                    }

                    return new ReturnedSaveFuncInfo();
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return new ReturnedSaveFuncInfo(e);
                }
            }
        }

        public virtual async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount,string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }

            using (JaegerMonitor monitor = new JaegerMonitor("RemoveAsync",60000))
            {
                try
                {
                    // One delete by Guid; a Guid that has no row deletes nothing and still returns
                    // an empty result.
                    await AsyncConnection.Table<U>().DeleteAsync(x => x.Guid == guid);
                    return new ReturnedSaveFuncInfo();
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    return new ReturnedSaveFuncInfo(e);
                }
            }
        }
        // The repository contracts take a CancellationToken; these forms hand each call to the
        // method above that takes only the transaction name.
        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName = null) => DbCountAsync(status, tranName);
        public Task<T> GetAsync(Guid guid, CancellationToken token, string tranName = null) => GetAsync(guid, tranName);
        public T Get(Guid guid, CancellationToken token, string tranName = null) => Get(guid, tranName);
        public Task<T> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName = null) => GetFromDatabaseAsync(guid, tranName);
        public Task<IEnumerable<T>> GetAllAsync(bool? status, CancellationToken token, string tranName = null) => GetAllAsync(status, tranName);
        public Task<IEnumerable<T>> GetAllAsync(CancellationToken token, string tranName = null) => GetAllAsync(tranName);
        public Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount, CancellationToken token, string tranName = null) => SaveAsync(item, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount, CancellationToken token, string tranName = null) => SaveRangeAsync(items, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName = null) => RemoveAsync(guid, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null) => KeepRangeAsync(items, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null) => DeleteRangeAsync(items, tryCount, tranName);
        /// <summary>
        /// Can be called more than once: the flag is set first, so later calls return at once and
        /// every method that checks it throws ObjectDisposedException.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;
                // The connection is copied to a local so that the background close still has it
                // after the property is set to null below.
                var connection = AsyncConnection;
                // The close is started on the thread pool and not awaited, so Dispose returns
                // before the connection has finished closing.
                Task.Run(() =>
                {
                    return connection?.CloseAsync();
                });
                AsyncConnection = null;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }
    }
}
