/*
 * Persists entities of type T as rows of type U in a SQLite table, converting each way through two
 * mappers that subclasses supply, and records save and delivery outcomes on the stored rows. Reads
 * query the connection directly, while the deletes, saves and status writes other than
 * UpdateServerStatusAsync wait on the shared Locks.DbSemaphore and release it in a finally block.
 * Failures are mostly logged through WebErrorLog and turned into a ReturnedSaveFuncInfo, a null or
 * a zero rather than thrown. SaveAsync, SetSaveResultAsync and SetDeliveryAsync retry after a
 * one-second pause while tryCount allows. Dispose marks the repository so that later calls throw
 * ObjectDisposedException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using SQLite;
using System.Threading.Tasks;
using EntityCache.Core;
using PacketParser.Entities.Interfaces;
using System.Data;
using PacketParser.BusinessLayer;
using Newtonsoft.Json;
using PacketParser.EventArgs;
using PacketParser.Entities;
using PacketParser.Mapping;
using System.Threading;
using Nito.AsyncEx;

namespace EntityCache.Persistence
{
    /// <summary>
    /// T is the entity callers work with; U is the stored row, and its new() constraint lets
    /// sqlite-net build rows when reading Table&lt;U&gt;.
    /// </summary>
    internal abstract class PersistenceDetailRepository<T, U> : IDetailRepository<T>, IEditableDelivery, IDisposable
        where T : class, IHasGuid, IDeliverableEntity, IHasContext
        where U : class, IHasGuid, IDeliverableEntity, new()
                

    {//Database Repository;
        /// <summary>
        /// Each call to either mapper passes Context.Guid along with the item, so conversion
        /// happens in the repository's context.
        /// </summary>
        public abstract IItemAsyncMapper<U, T> MapFromDatabase { get; set; }
        public abstract IItemAsyncMapper<T, U> MapToDatabase { get; set; }

        /// <summary>
        /// Set by the constructor and cleared by Dispose; every query and write in this class goes
        /// through it.
        /// </summary>
        protected SQLiteAsyncConnection AsyncConnection { get; private set; }

        public async Task<int> DbCountAsync(bool? status = null, string tranName = null)
        {
            // Stays 0 when the query throws, so a failed count looks the same as an empty table.
            int ret = 0;
            try
            {
                // A null status counts all rows; true counts rows whose Status is set, and false
                // counts the rest.
                if (status == null)
                    ret = await AsyncConnection.Table<U>().CountAsync();
                else if (status.Value)
                    ret = await AsyncConnection.Table<U>().Where(q => q.Status).CountAsync();
                else
                    ret = await AsyncConnection.Table<U>().Where(q => !q.Status).CountAsync();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;
        }

        public PersistenceDetailRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context)
        {
            if (this.IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            AsyncConnection = asyncConnection;
            Context = context;
        }

        public bool IsDisposed { get; private set; }

        public WebContextHolder Context { get; private set; }
        /// <summary>
        /// Reads Context on each call, so it reflects the holder given to the constructor.
        /// </summary>
        public string ContextGuid { get { return Context.Guid; } }

        public async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount = 5, string tranName = null)
        {
            if(this.IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    global::System.Collections.Generic.IEnumerable<Guid> ie = items;
                    // An empty or null list returns a plain result without waiting on the
                    // semaphore or opening a transaction.
                    if (ie == null || ie.Count() <= 0)
                        return new ReturnedSaveFuncInfo();

                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        Guid tmp = ie.ToList()[0];

                        // All deletes run in one transaction, so an exception part way rolls back
                        // the earlier deletes and is reported through the catch below.
                        await AsyncConnection.RunInTransactionAsync(tran =>
                        {
                            foreach (var guid in ie)
                            {
                                tran.Table<U>().Delete(p => p.Guid == guid);
                            }
                        }
                        );
                    }
                    finally
                    {Locks.DbSemaphore.Release();}
                    return new ReturnedSaveFuncInfo();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return new ReturnedSaveFuncInfo(ex);
                }

            }
        }

        public T Get(Guid guid, string tranName = null)
        {
            // Blocks the calling thread until GetAsync finishes, running it on a single-threaded
            // context from Nito.AsyncEx.
            return AsyncContext.Run(() => GetAsync(guid, tranName));
        }

        public async Task<T> GetAsync(Guid guid, string tranName = null)
        {
            T ret;
            if(this.IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                // Progress marker written into the log message: 5 means the query failed, 10 means
                // the mapping failed.
                int line = 5;
                try
                {
                    U t = await AsyncConnection.Table<U>().FirstOrDefaultAsync(x => x.Guid == guid);
                    line = 10;
                    ret = await MapFromDatabase.MapAsync(Context.Guid, t);
                }
                catch(ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"line:{line}//IsDisposed:{IsDisposed}//Guid:{guid}//type:{typeof(T)}");
                    ret = null;
                }
            }
            return ret;
        }


        public async Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount = 5, string tranName = null)
        {
            if (this.IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // Loads every row and keeps only its Guid; the list is in memory, so the Count
                    // and foreach below walk it without querying again.
                    var list = (await AsyncConnection.Table<U>().ToListAsync()).Select(x => x.Guid);

                    // Rows whose Guid is missing from items are the ones removed. Example: stored
                    // A, B, C with items {A} deletes B and C; an empty items deletes every row.
                    var removeList = list.Where(p => !items.Contains(p));

                    if (removeList == null || removeList.Count() <= 0)
                        return new ReturnedSaveFuncInfo();


                    // The read above runs before the semaphore is taken; only the delete
                    // transaction is guarded.
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        await AsyncConnection.RunInTransactionAsync(tran =>
                        {
                            foreach (var guid in removeList)
                            {
                                tran.Table<U>().Delete(p => p.Guid == guid);
                            }
                        }
                       );
                    }
                    finally
                    { Locks.DbSemaphore.Release(); }


                    return new ReturnedSaveFuncInfo();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return new ReturnedSaveFuncInfo(ex);
                }
            }
        }
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount = 5, string tranName = null)
        {
            if (this.IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        // A Guid with no matching row deletes nothing and still returns a plain
                        // result.
                        await AsyncConnection.Table<U>().DeleteAsync(x => x.Guid == item);
                    }
                    finally
                    { Locks.DbSemaphore.Release(); }

                    return new ReturnedSaveFuncInfo();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return new ReturnedSaveFuncInfo(ex);
                }
            }
        }


        public async Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount = 5, string tranName = null)
        {
            if (this.IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                // Thrown before the try block, so an empty Guid reaches the caller as an exception
                // instead of a result and is not retried.
                if (item.Guid == Guid.Empty)
                    throw new ArgumentException("Guid is empty!");

                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                try
                {
                    // Mapping is inside the try, so a mapper failure is retried the same way as a
                    // database failure.
                    U localitem = await MapToDatabase.MapAsync(Context.Guid, item);

                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        // Inserts the row, or replaces the stored row with the same primary key.
                        await AsyncConnection.InsertOrReplaceAsync(localitem);
                    }
                    finally
                    { Locks.DbSemaphore.Release(); }

                }
                catch (Exception ex)
                {
                    // The semaphore is already released by the finally above before this pause.
                    // With the default tryCount of 5, attempts run with 5, 4, 3, 2, 1, 0 and -1,
                    // so seven attempts and six one-second pauses happen before the error is
                    // logged.
                    if (tryCount >= 0)
                    {
                        await Task.Delay(1000);
                        ret = await SaveAsync(item, --tryCount, tranName);
                    }
                    else
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        ret.AddReturnedValue(ex);
                    }
                }

                return ret;
            }
        }
        public virtual async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount = 5, string tranName = null)
        {
            if (this.IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            // All items are mapped before the semaphore is taken, so mapping work does not hold
            // the lock.
            List<U> temps = await MapToDatabase.MapListAsync(Context.Guid, items.ToList());

            await Locks.DbSemaphore.WaitAsync();

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // There is no catch here: a mapping or database exception reaches the caller, and the
            // transaction is rolled back so no item of the batch is kept.
            try
            {
                await AsyncConnection.RunInTransactionAsync((tran) =>
                {
                    foreach (U item in temps)
                    {
                        tran.InsertOrReplace(item);
                    }
                });
            }
            finally
            { Locks.DbSemaphore.Release(); }

            return ret;
        }
        public virtual async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount = 5, string tranName = null)
        {
            if (this.IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                try
                {
                    // Checked before waiting on the semaphore and again after it, since the wait
                    // can last long enough for cancellation to arrive.
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();   

                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();   

                        U localitem = await AsyncConnection.Table<U>()?.Where(x => x.Guid == item.Guid).FirstOrDefaultAsync();


                        // When no row has the Guid the method returns null, not a result object,
                        // so callers must handle a null result.
                        if (localitem == null)
                            return null;

                        localitem.HostRefrenced = item.HostRefrenced;
                        // A false SaveResultStatus marks the row ExistOnServer; a true one marks
                        // it NothingToConfirm.
                        if (!item.SaveResultStatus)
                            localitem.ServerStatus = ServerStatusForClient.ExistOnServer;
                        else
                            localitem.ServerStatus = ServerStatusForClient.NothingToConfirm;
                        localitem.DeliveryMessage = item.Message;
                        localitem.DeliveryShortMessage = item.Shortmessage;

                        await AsyncConnection.InsertOrReplaceAsync(localitem);
                    }
                    finally
                    { Locks.DbSemaphore.Release();}
                }
                catch (OperationCanceledException oce) 
                {
                    ret.AddReturnedValue(oce);
                }
                catch (Exception ex)
                {
                    // Retries with the same counting as SaveAsync: tryCount 5 gives seven attempts
                    // before the error is logged.
                    if (tryCount >= 0)
                    {
                        await Task.Delay(1000);
                        ret = await SetSaveResultAsync(item, token, --tryCount, tranName);
                    }
                    else
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        ret.AddReturnedValue(ex);
                    }
                }

                return ret;
            }
        }

        public virtual async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 5, string tranName = null)
        {
            if (this.IsDisposed)
                throw new ObjectDisposedException(this.GetType().Name);

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                try
                {
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        if (token.IsCancellationRequested)
                            return ret.AddErrorTokenIsCancelled();


                        U localitem = await AsyncConnection.Table<U>()?.Where(x => x.Guid == del.Guid)?.FirstOrDefaultAsync();

                        // A missing row returns the empty result, so no row is created for an
                        // unknown delivery.
                        if (localitem == null)
                            return ret;


                        // A successful delivery becomes Confirmed, a failed one Error; both stamp
                        // the local time and copy the delivery id and messages.
                        if (del.DeliveryStatus)
                            localitem.ServerStatus = ServerStatusForClient.Confirmed;
                        else
                            localitem.ServerStatus = ServerStatusForClient.Error;
                        localitem.DeliveryDate = DateTime.Now;
                        localitem.DeliveryId = del.DeliveryId;
                        localitem.DeliveryMessage = del.Message;
                        localitem.DeliveryShortMessage = del.ShortMessage;

                        await AsyncConnection.InsertOrReplaceAsync(localitem);
                    }
                    finally
                    { Locks.DbSemaphore.Release();}
                }
                catch (OperationCanceledException oce) 
                {
                    ret.AddReturnedValue(oce);
                }
                catch (Exception ex)
                {
                    // Same retry counting as SaveAsync; the semaphore is released before each
                    // one-second pause.
                    if (tryCount >= 0)
                    {
                        await Task.Delay(1000);
                        ret = await SetDeliveryAsync(del, token, --tryCount, tranName);
                    }
                    else
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        ret.AddReturnedValue(ex);
                    }
                }

                return ret;
            }
        }


        public async Task<List<Guid>> GetAllNotSentAsync(string tranName = null)
        {
            if (this.IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // A row counts as not sent unless its status is Confirmed, Rejected or
                    // NothingToConfirm, so ExistOnServer and Error rows are returned.
                    List<U> tts = await AsyncConnection.Table<U>().Where(x => ((int)x.ServerStatus != (int)ServerStatusForClient.Confirmed) && ((int)x.ServerStatus != (int)ServerStatusForClient.Rejected) && (int)x.ServerStatus != (int)ServerStatusForClient.NothingToConfirm).ToListAsync();
                    // No matching rows yields null, not an empty list, and a failed query also
                    // yields null.
                    if (tts == null || tts.Count <= 0)
                        return null;
                    else
                        return tts.Select(x => x.Guid).ToList();
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }



        public virtual void Dispose()
        {
            Dispose(true);
        }

        public virtual void Dispose(bool disposing)
        {
            try
            {
                // Only the first call acts; later calls return at once.
                if (IsDisposed)
                    return;

                // Set before the connection is touched, so the disposal checks in the other
                // methods throw from here on.
                IsDisposed = true;

                Task.Run(() => AsyncConnection?.CloseAsync());
                AsyncConnection = null;


            }
            catch (Exception ex)
            { WebErrorLog.ErrorLogInstance.StartLog(ex); }
        }

        /// <summary>
        /// Sets the server status of one stored record; a record that is not stored is left alone.
        /// </summary>
        public virtual async Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(Guid guid, ServerStatusForClient status, CancellationToken token, string tranName = "")
        {
            var ret = new ReturnedSaveFuncInfo();
            // Cancellation is checked only once, before the query starts.
            if (token.IsCancellationRequested)
                return ret.AddErrorTokenIsCancelled();
            try
            {
                U row = await AsyncConnection.Table<U>().Where(x => x.Guid == guid).FirstOrDefaultAsync();
                if (row == null)
                    return ret;
                // Only ServerStatus changes; the rest of the row is written back as it was read.
                row.ServerStatus = status;
                await AsyncConnection.InsertOrReplaceAsync(row);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName = null) => DbCountAsync(status, tranName);
        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null) => DeleteRangeAsync(items, tryCount, tranName);
        public T Get(Guid guid, CancellationToken token, string tranName = null) => Get(guid, tranName);
        public Task<List<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName = null) => GetAllNotSentAsync(tranName);
        public Task<T> GetAsync(Guid guid, CancellationToken token, string tranName = null) => GetAsync(guid, tranName);
        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName = null) => KeepRangeAsync(items, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName = null) => RemoveAsync(item, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> SaveAsync(T item, short tryCount, CancellationToken token, string tranName = null) => SaveAsync(item, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<T> items, short tryCount, CancellationToken token, string tranName = null) => SaveRangeAsync(items, tryCount, tranName);

    }
}
