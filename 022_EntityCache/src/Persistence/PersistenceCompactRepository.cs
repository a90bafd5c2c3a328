/*
 * Reads rows of the SQLite table for U and turns them into context-bound entities T through the
 * mapper a subclass supplies in MapFromDatabase. Each read queries the async connection first and
 * then hands the rows, with the context guid, to that mapper. Failed reads are logged and end in
 * null, or zero for counts, instead of an exception, though ThreadAbortException still propagates.
 * Get blocks on GetAsync, and the CancellationToken overloads forward to the token-less forms.
 * Dispose marks the instance and lets go of the connection, after which the reads that check
 * IsDisposed throw ObjectDisposedException.
 */
using EntityCache.Core;
using Nito.AsyncEx;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence
{
    public abstract class PersistenceCompactRepository<T, U> : ICompactRepository<T, U>, IDisposable where T : class, IHasGuid, IHasContext
    where U : class, IHasGuid, new()
    {
        public abstract IItemAsyncMapper<U, T> MapFromDatabase { get; }

        protected SQLiteAsyncConnection AsyncConnection { get; private set; }

        /// <summary>
        /// A null status counts every row, true counts only rows whose Status is set, and false
        /// only rows where it is clear; on any exception the error is logged and 0 is returned, so
        /// a failed count looks the same as an empty table.
        /// </summary>
        public async Task<int> DbCountAsync(bool? status, string tranName)
        {
            int count = 0;
            try
            {
                if (status == null)
                {
                    count = await AsyncConnection.Table<U>().CountAsync();
                }
                else if ((bool)status)
                {
                    count = await AsyncConnection.Table<U>().Where(q => q.Status).CountAsync();
                }
                else
                {
                    count = await AsyncConnection.Table<U>().Where(q => !q.Status).CountAsync();
                }
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e, "");

            }
            return count;
        }

        public PersistenceCompactRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            Context = context;
            AsyncConnection = asyncConnection;
        }

        public WebContextHolder Context { get; private set; }

        /// <summary>
        /// Passed to the mapper on every map call so that mapped entities belong to this
        /// repository's context.
        /// </summary>
        public string ContextGuid => Context.Guid;

        public virtual async Task<T> GetAsync(Guid guid, string tranName)
        {
            // Records the stage reached, 1 for the query and 2 for the mapping, so the error log
            // shows where the failure happened.
            int line = 0;
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using (JaegerMonitor jm = new JaegerMonitor())
            {
                try
                {
                    line = 1;

                    // FirstOrDefaultAsync yields null when no row has this guid, and that null
                    // still goes to the mapper, so what a missing guid returns depends on
                    // MapAsync.
                    var u = await AsyncConnection.Table<U>().Where(x => x.Guid == guid).FirstOrDefaultAsync();

                    line = 2;

                    return await MapFromDatabase.MapAsync(ContextGuid, u, null, "");

                }
                catch (ThreadAbortException)
                {
                    // Rethrown so the general handler below does not turn a thread abort into a
                    // logged null result.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"line:{line}//MapFromDatabase is null:{MapFromDatabase == null}//isDisposed:{IsDisposed}");
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "");
                    return null;
                }
            }




        }

        public virtual T Get(Guid guid, string tranName)
        {
            // AsyncContext.Run executes GetAsync on a single-threaded context and blocks the
            // caller until it finishes, returning its entity or null.
            return AsyncContext.Run(() => GetAsync(guid, tranName));
        }

        public virtual async Task<IEnumerable<T>> GetAllAsync(bool? status, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            int line = 0;
            using (JaegerMonitor jm = new JaegerMonitor())
            {
                try
                {

                    line = 1;

                    // Table<U>() only builds a query; nothing runs until ToListAsync, so the
                    // optional filter below is applied in the database.
                    var l = AsyncConnection.Table<U>();

                    // With status false only rows whose Status equals false are kept; with null
                    // the whole table is read.
                    if (status != null)
                        l = l.Where(q => q.Status == status);

                    line = 2;

                    var list = await l.ToListAsync();

                    return (await MapFromDatabase.MapListAsync(ContextGuid, list, null, ""));

                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}//MapFromDatabase is null:{MapFromDatabase == null}//IsDisposed:{IsDisposed}");
                    return null;
                }
            }

        }

        /// <summary>
        /// Marked with SQLite-net's Ignore attribute so the flag is left out of any table mapping.
        /// </summary>
        [Ignore]
        public bool IsDisposed { get; private set; }

        public virtual void Dispose()
        {
            try
            {
                // Makes repeated Dispose calls do nothing after the first.
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // Kept in a local so the background close still has the connection after the
                // property is cleared below.
                var connection = AsyncConnection;
                // The close task is not awaited, so Dispose returns before the connection has
                // finished closing.
                Task.Run(() => { return connection?.CloseAsync(); });
                AsyncConnection = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "");
            }

        }

        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> RemoveRangeFromEntitiesAsync(IEnumerable<Guid> items, short tryCount, string tranName)
        {
            throw new NotImplementedException();
        }

        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName = null) => DbCountAsync(status, tranName);
        public Task<T> GetAsync(Guid guid, CancellationToken token, string tranName = null) => GetAsync(guid, tranName);
        public T Get(Guid guid, CancellationToken token, string tranName = null) => Get(guid, tranName);
        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null) => KeepRangeAsync(items, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveRangeFromEntitiesAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null) => RemoveRangeFromEntitiesAsync(items, tryCount, tranName);
    }
}
