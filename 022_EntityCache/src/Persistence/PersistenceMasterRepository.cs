/*
 * Stores child rows of type U in SQLite, grouped under a master Guid, and converts them to and
 * from domain items of type T using two mappers that subclasses supply. SaveAsync maps the items
 * to rows, stamps each row with the master Guid and writes it with insert-or-replace. RemoveAsync
 * deletes every row under a master Guid, and GetAllAsync reads those rows and maps them back. Save
 * and remove retry after a one-second pause by calling themselves with a smaller try count, and
 * they log and return the error once the count drops below zero. Every operation first checks the
 * disposed flag that Dispose sets.
 */
using EntityCache.Core;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence
{
    internal abstract class PersistenceMasterRepository<T, U> : IPersistenceMasterRepository<T>
        where T : class, IHasContext
        where U : class, IHasMasterGuid, IHasGuid, new()
    {
        /// <summary>
        /// Turns database rows back into domain items for the current context Guid, and GetAllAsync
        /// uses it.
        /// </summary>
        public abstract IItemAsyncMapper<U, T> MapFromDatabase { get; }
        /// <summary>
        /// Turns domain items into database rows for the current context Guid, and SaveAsync uses
        /// it.
        /// </summary>
        public abstract IItemAsyncMapper<T, U> MapToDatabase { get; }

        protected SQLiteAsyncConnection AsyncConnection { get; private set; }
        public PersistenceMasterRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
        {
            if (this.IsDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }
            AsyncConnection = asyncConnection;
            Context = context;
        }

        public WebContextHolder Context { get; private set; }

        public string ContextGuid
        {
            get
            {
                return Context.Guid;
            }
        }

        /// <summary>
        /// A failure retries the whole batch, mapping included, until tryCount drops below zero. A
        /// count of 2 tries at 2, 1, 0 and -1, which is four attempts. Rows written before a
        /// failure stay in the table, and insert-or-replace rewrites them on the next attempt.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<T> items, Guid MasterGuid, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (new JaegerMonitor("SaveAsync"))
            {
                var result = new ReturnedSaveFuncInfo();
                // Records how far the save got, so the error log shows which step failed.
                var lineNumber = 0;
                try
                {
                    lineNumber = 0;
                    // A null or empty list writes nothing and returns an empty result.
                    if (items != null && items.Count() > 0)
                    {
                        lineNumber = 1;
                        List<U> newItems = await MapToDatabase.MapListAsync(Context.Guid, items);
                        lineNumber = 2;

                        foreach (var item in newItems)
                        {
                            lineNumber = 3;
                            // A row without an identifier gets a fresh one before it is written.
                            if (item.Guid == Guid.Empty)
                            {
                                item.Guid = Guid.NewGuid();
                            }
                            lineNumber = 5;
                            // This overwrites any master Guid the mapper set, and it is the key
                            // that RemoveAsync and GetAllAsync filter on.
                            item.MasterGuid = MasterGuid;
                            lineNumber = 6;
                            await AsyncConnection.InsertOrReplaceAsync(item);
                        }
                        lineNumber = 7;
                    }
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    // A negative count means the retries are used up, so the error is logged and
                    // handed back inside the result rather than thrown.
                    if (tryCount < 0)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{lineNumber}", "SaveAsync");
                        result.AddReturnedValue(ex);
                        return result;
                    }
                    await Task.Delay(1000);
                    return await SaveAsync(items, MasterGuid, (short)(tryCount - 1), tranName);
                }

                return result;
            }
        }

        /// <summary>
        /// Deletes every row under the master Guid in a single statement. It retries in the same
        /// way as SaveAsync.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid, short trycount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (new JaegerMonitor("RemoveAsync"))
            {
                try
                {
                    await AsyncConnection.Table<U>().DeleteAsync(x => x.MasterGuid == MasterGuid);
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    if (trycount < 0)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex, "", "RemoveAsync");
                        return new ReturnedSaveFuncInfo(ex);
                    }
                    await Task.Delay(1000);
                    return await RemoveAsync(MasterGuid, (short)(trycount - 1), tranName);
                }
                return new ReturnedSaveFuncInfo();
            }
        }

        /// <summary>
        /// Returns null rather than throwing on any failure, with no retry. Callers therefore have
        /// to tell a null result apart from an empty list.
        /// </summary>
        public virtual async Task<List<T>> GetAllAsync(Guid MasterGuid, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            var lineNumber = 0;
            using (new JaegerMonitor("GetAllAsync"))
            {
                try
                {
                    lineNumber = 1;
                    // The null-conditional operators make query null when there is no connection,
                    // and the method then returns null.
                    var query = AsyncConnection?.Table<U>()?
                        .Where(x => x.MasterGuid == MasterGuid);
                    lineNumber = 20;
                    if (query == null)
                    {
                        return null;
                    }
                    lineNumber = 21;
                    var utems = await query.ToListAsync();
                    lineNumber = 22;
                    return await MapFromDatabase.MapListAsync(Context.Guid, utems);
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    // The log records the last step reached and whether the mapper was missing.
                    WebErrorLog.ErrorLogInstance.StartLog(ex,
                        $"Line:{lineNumber}//IsDisposed:{IsDisposed}//MapFromDatabase is null:{MapFromDatabase == null}" +
                        $"//IsDisposed:{IsDisposed}");
                    return null;
                }
            }
        }

        public bool IsDisposed { get; private set; }
        /// <summary>
        /// A second call returns at once. CloseAsync runs on a thread-pool task that is not
        /// awaited, so Dispose can return before the connection has closed. The property is cleared
        /// straight away regardless.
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
                var task = Task.Run(() =>
                {
                    return AsyncConnection?.CloseAsync();
                });
                AsyncConnection = null;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

        }

        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<List<T>> GetAllAsync(Guid MasterGuid, CancellationToken token, string tranName = null) => GetAllAsync(MasterGuid, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid MasterGuid, short trycount, CancellationToken token, string tranName = null) => RemoveAsync(MasterGuid, trycount, tranName);
        public Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<T> items, Guid MasterGuid, short tryCount, CancellationToken token, string tranName = null) => SaveAsync(items, MasterGuid, tryCount, tranName);

    }

}
