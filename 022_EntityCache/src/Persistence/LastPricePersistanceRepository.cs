/*
 * Stores last-price records, one per product and account guid pair, in a SQLite table through an
 * async connection, converting between the business object and the table entity with the nested
 * mapper. Writes take two paths: SaveAsync and SaveRangeAsync write at once, while SaveAllAsync
 * only buffers items in a lazily created CollectionWatcher. The watcher's DataReady event hands
 * batches to SaveAll, which writes each batch in one transaction, and failed batches are put back
 * into the buffer. The direct writes, SaveAll and SetSaveResult hold the shared Locks.DbSemaphore
 * around their database work, while the read methods query without it. Dispose flushes the buffer
 * before detaching from it.
 */
using System.Threading;
using System.Linq;

namespace EntityCache.Persistence
{
    /// <summary>
    /// Implements the last-price repository contract over SQLite. HasStatus and HasModified are
    /// fixed values, so reads never filter on a status column.
    /// </summary>
    public class LastPricePersistanceRepository : EntityCache.Core.Repository.Accounting.ILastPriceRepository, PacketParser.Entities.Interfaces.IHasContext, EntityCache.Core.INoGuidRepository<EntityCache.Business.LastPriceBusiness>, System.IDisposable
    {
        /// <summary>
        /// Used by every read and write; the constructor sets it and nothing replaces it.
        /// </summary>
        private SQLite.SQLiteAsyncConnection _asyncConnection;

        /// <summary>
        /// Null until the first SaveAllAsync call. From then on it buffers items keyed by product
        /// and account guid until they are written as a batch. Dispose detaches and disposes it.
        /// </summary>
        private EntityCache.CollectionWatcher<string, EntityCache.Business.LastPriceBusiness> _collectionWatcher;
        /// <summary>
        /// Both mapping directions return the same nested mapper instance, which implements both
        /// IItemAsyncMapper interfaces. After Dispose sets Mapper to null, both properties return
        /// null.
        /// </summary>
        public PacketParser.Mapping.IItemAsyncMapper<EntityCache.Entities.LastPrice, EntityCache.Business.LastPriceBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.LastPriceBusiness, EntityCache.Entities.LastPrice> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

        /// <summary>
        /// GetAsync, SaveAll and the SaveAsync overload that takes a token pass this value to the
        /// mapper. The other reads and writes pass Context.Guid instead.
        /// </summary>
        public string ContextGuid { get; set; }

        /// <summary>
        /// Holds no state, so one instance serves every call; Dispose clears it.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public LastPricePersistanceRepository(SQLite.SQLiteAsyncConnection asyncConnection, PacketParser.Entities.WebContextHolder context)
        {
            if (IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }

            _asyncConnection = asyncConnection;
            Context = context;

        }
        /// <summary>
        /// Joins the two guids with an underscore, so product A and account B give "A_B". The write
        /// buffer in this class builds its keys with a slash and does not use this method.
        /// </summary>
        public static string GenerateKey(PacketParser.Entities.CompositeKeys.LastPriceCompositeKey key)
        {
            return string.Format("{0}_{1}", key.ProductGuid, key.TafsilGuid);
        }
        /// <summary>
        /// Queues the items for a later batched write rather than writing them; tryCount and
        /// tranName are not read. Database errors from the batch are handled inside
        /// _collectionWatcher_DataReady, which logs them and re-buffers the items, so this result
        /// reports only errors from buffering or flushing.
        /// </summary>
        public async System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveAllAsync(System.Collections.Generic.List<EntityCache.Business.LastPriceBusiness> lst, bool flush, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }
            using (PacketParser.Entities.JaegerMonitor _monitor = new PacketParser.Entities.JaegerMonitor())
            {

                PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

                try
                {
                    // The watcher is created on first use with fixed settings and the business
                    // LastPriceMapper. The handler is attached only here, once, and Dispose
                    // detaches it.
                    if (_collectionWatcher == null)
                    {
                        _collectionWatcher = new EntityCache.CollectionWatcher<string, EntityCache.Business.LastPriceBusiness>(60000, 10000, EntityCache.Mapping.BusinessMappers.LastPriceMapper.Instance);
                        _collectionWatcher.DataReady += _collectionWatcher_DataReady;
                    }

                    // A null list throws here and lands in the catch below, which logs the
                    // exception and records it in the result.
                    foreach (var rw in lst)
                    {
                        // The key is product guid and account guid joined by a slash, the same
                        // form the DataReady handler uses when it re-buffers failed items.
                        _collectionWatcher.Add($"{rw.PrdGuid}/{rw.TafsilGuid}", rw);
                    }
                    // FlushAsync is awaited only when flush is true. With flush false, the items
                    // stay buffered until the watcher raises DataReady.
                    if (flush)
                    {
                        await _collectionWatcher.FlushAsync();
                    }
                    return ret;
                }
                catch (System.Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }

        }

        /// <summary>
        /// Writes one item straight to the table under the database semaphore, bypassing the
        /// buffer. A null item comes back as a fault in the result without a retry. Other
        /// exceptions retry after one second with tryCount lowered by one, until tryCount is below
        /// zero. For example, tryCount 1 gives calls with 1, 0 and -1, three attempts, and only the
        /// last failure is logged with the item as JSON. The token is passed along but never
        /// checked.
        /// </summary>
        public async System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(EntityCache.Business.LastPriceBusiness item, System.Threading.CancellationToken token, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }
            using (PacketParser.Entities.JaegerMonitor _monitor = new PacketParser.Entities.JaegerMonitor())
            {

                PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

                try
                {
                    if (item == null)
                    {
                        ret.AddReturnedValue(PacketParser.Entities.ReturnedState.Fault, "مقدار ورودی تهی");
                        return ret;
                    }

                    // The mapper logs its own exceptions and returns whatever it has filled, so a
                    // mapping that failed part way can still reach the insert.
                    var temp = await MapToDatabase.MapAsync(ContextGuid, item);

                    if (temp == null)
                    {
                        ret.AddReturnedValue(PacketParser.Entities.ReturnedState.Fault, "مقدار تهی بعداز  مپ کردن ورودی");
                        return ret;
                    }

                    try
                    {
                        // InsertOrReplace replaces an existing row with the same primary key, so
                        // saving the same item twice leaves one row.
                        await Locks.DbSemaphore.WaitAsync();
                        await _asyncConnection.InsertOrReplaceAsync(temp);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }

                    return new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
                }
                catch (System.Exception ex)
                {
                    if (tryCount >= 0)
                    {
                        await System.Threading.Tasks.Task.Delay(1000);
                        return await SaveAsync(item, token, --tryCount, tranName);
                    }

                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, "Data:" + PacketParser.Json.ToStringJson(item, false));
                    return new PacketParser.BusinessLayer.ReturnedSaveFuncInfo(ex);

                }
            }

        }
        /// <summary>
        /// Receives each batch released by the watcher and writes it in one transaction through
        /// SaveAll. When SaveAll reports an error, every non-null item goes back into the watcher
        /// under its key, so the batch is tried again on a later release. Exceptions inside the try
        /// are logged and not rethrown. After Dispose, the ObjectDisposedException thrown before
        /// the try does reach the caller.
        /// </summary>
        private async System.Threading.Tasks.Task _collectionWatcher_DataReady(object sender, System.Collections.Generic.List<EntityCache.Business.LastPriceBusiness> lst)
        {
            if (IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }
            using (PacketParser.Entities.JaegerMonitor _monitor = new PacketParser.Entities.JaegerMonitor())
            {

                try
                {

                    // SaveAll takes tryCount but does not retry; putting failed items back into
                    // the buffer below is what retries them.
                    var result = await SaveAll(lst, 0, tranName: "LastPriceSQllite");
                    if (result.HasError && lst != null)
                    {
                        foreach (var item in lst)
                        {
                            if (item != null)
                            {
                                _collectionWatcher.Add($"{item.PrdGuid}/{item.TafsilGuid}", item);
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        /// <summary>
        /// Writes the whole list in one SQLite transaction, skips null items, and reports failure
        /// through the returned result instead of throwing. A null or empty list returns an empty
        /// result without touching the database or the semaphore. The line variable is written to
        /// the error log to show how far the work got: 1 means the failure came while waiting for
        /// the semaphore or starting the transaction, 2 inside the transaction before any item, 3
        /// while mapping or inserting an item, 4 after an insert.
        /// </summary>
        private async System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveAll(System.Collections.Generic.List<EntityCache.Business.LastPriceBusiness> lst, short tryCount, string tranName)
        {
            int line = 0;
            if (IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }
            using (PacketParser.Entities.JaegerMonitor _monitor = new PacketParser.Entities.JaegerMonitor())
            {

                PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

                System.Diagnostics.Stopwatch sw = new System.Diagnostics.Stopwatch();
                try
                {

                    if (lst == null || !lst.Any())
                    {
                        return ret;
                    }
                    sw.Start();
                    line = 1;
                    await Locks.DbSemaphore.WaitAsync();

                    try
                    {
                        // sqlite-net runs the callback on a synchronous connection and rolls the
                        // transaction back if it throws, so one failing item undoes the inserts
                        // made earlier in the same batch.
                        await _asyncConnection.RunInTransactionAsync((SQLite.SQLiteConnection tran) =>
                        {
                            line = 2;
                            foreach (var item in lst)
                            {
                                if (item != null)
                                {
                                    line = 3;
                                    // The callback is synchronous, so the mapping task is waited
                                    // on here. The nested mapper's MapAsync contains no await, so
                                    // its task has already finished when it returns.
                                    tran.InsertOrReplace(Mapper.MapAsync(ContextGuid, item).GetAwaiter().GetResult());
                                    line = 4;
                                }
                            }

                            return;
                        });
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                }
                catch (System.Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                    ret.AddReturnedValue(ex);
                }

                sw.Stop();
                return ret;
            }

        }
        /// <summary>
        /// Only Dispose sets this, and nothing sets it back to false.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Always false, so GetAllAsync never adds its status filter.
        /// </summary>
        public bool HasStatus
        {
            get
            {
                return false;
            }
        }

        public bool HasModified
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Set by the constructor. Its Guid is the context that GetAllAsync, SaveAsync without a
        /// token, SaveRangeAsync and the pair and order queries pass to the mapper.
        /// </summary>
        public PacketParser.Entities.WebContextHolder Context { get; private set; }

        /// <summary>
        /// A second or later call returns at once. If a watcher exists, it is flushed while the
        /// handler is still attached, then detached and disposed. The flush runs through Task.Run
        /// and is blocked on, so its continuations do not need the caller's synchronization
        /// context. Any exception is logged and swallowed. IsDisposed is set only after the flush,
        /// so a failed flush leaves the object not marked as disposed.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                if (_collectionWatcher != null)
                {
                    System.Threading.Tasks.Task.Run(() => _collectionWatcher.FlushAsync()).GetAwaiter().GetResult();
                    _collectionWatcher.DataReady -= _collectionWatcher_DataReady;
                    _collectionWatcher.Dispose();
                }

                IsDisposed = true;
                // After this, the GetAllAsync queries that take guids, which have no IsDisposed
                // check, reach the null mapper, log the exception and return null.
                Mapper = null;
            }
            catch (System.Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        /// <summary>
        /// Looks up the row for the key's pair. A missing row maps to null, and any exception is
        /// logged and also gives null, so callers cannot tell the two apart. This read does not
        /// take the database semaphore.
        /// </summary>
        public async System.Threading.Tasks.Task<EntityCache.Business.LastPriceBusiness> GetAsync(PacketParser.Entities.CompositeKeys.LastPriceCompositeKey key, string tranName)
        {
            if (IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }
            using (PacketParser.Entities.JaegerMonitor _monitor = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    return await MapFromDatabase.MapAsync(ContextGuid, await _asyncConnection.Table<EntityCache.Entities.LastPrice>().FirstOrDefaultAsync(x => x.PrdGuid == key.ProductGuid && x.TafsilGuid == key.TafsilGuid));

                }
                catch (System.Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        public System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<EntityCache.Business.LastPriceBusiness>> GetAllAsync(string tranName)
        {
            return GetAllAsync(true, tranName);
        }
        /// <summary>
        /// While HasStatus is false, status is ignored and every row is read and mapped with
        /// Context.Guid. Errors are logged and give null, but ThreadAbortException is rethrown.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<EntityCache.Business.LastPriceBusiness>> GetAllAsync(bool? status, string tranName)
        {
            if (IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().FullName);
            }
            using (PacketParser.Entities.JaegerMonitor _monitor = new PacketParser.Entities.JaegerMonitor($"PersistenceRepository.GetAllAsync_{typeof(EntityCache.Entities.LastPrice)}"))
            {
                try
                {

                    var db = _asyncConnection.Table<EntityCache.Entities.LastPrice>();
                    if (HasStatus && status.HasValue)
                    {
                        db = db.Where(q => ((PacketParser.Entities.Interfaces.IHasStatus)q).Status == status);
                    }

                    return await MapFromDatabase.MapListAsync(Context.Guid, await db?.ToListAsync());
                }
                catch (System.Threading.ThreadAbortException)
                {
                    throw;
                }
                catch (System.Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }



        /// <summary>
        /// Records the server's answer for one stored row. It loads the row for the key's pair and
        /// copies the host reference and both messages. ServerStatus becomes HostVerify when
        /// SaveResultStatus is true and DataIsWrong when it is false, and then the row is written
        /// back. A missing row is not an error: the empty result is returned and nothing is
        /// written.
        /// </summary>
        public async System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SetSaveResult(PacketParser.EventArgs.SaveResponse<PacketParser.Entities.CompositeKeys.LastPriceCompositeKey> item, System.Threading.CancellationToken token, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }
            using (PacketParser.Entities.JaegerMonitor _monitor = new PacketParser.Entities.JaegerMonitor())
            {

                PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
                try
                {
                    // Cancellation is checked before waiting for the semaphore and again once it
                    // is held, because the wait can be long. Both checks return a cancelled error
                    // without touching the table.
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        if (token.IsCancellationRequested)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        var lst = await _asyncConnection.Table<EntityCache.Entities.LastPrice>().Where(x => x.PrdGuid == item.Key.ProductGuid && x.TafsilGuid == item.Key.TafsilGuid)?.FirstOrDefaultAsync();
                        if (lst == null)
                        {
                            return ret;
                        }
                        lst.HostRefrenced = item.HostRefrenced;
                        lst.ServerStatus = item.SaveResultStatus ? PacketParser.Entities.ServerStatusForClient.HostVerify : PacketParser.Entities.ServerStatusForClient.DataIsWrong;
                        lst.DeliveryMessage = item.Message;
                        lst.DeliveryShortMessage = item.Shortmessage;
                        await _asyncConnection.InsertOrReplaceAsync(lst);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                    return new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
                }
                catch (System.OperationCanceledException ex)
                {
                    ret.AddReturnedValue(ex);
                }
                catch (System.Exception ex)
                {
                    if (tryCount >= 0)
                    {
                        await System.Threading.Tasks.Task.Delay(1000);
                        return await SetSaveResult(item, token, --tryCount, tranName: tranName);
                    }
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }

        }

        /// <summary>
        /// Returns keys of the rows whose ServerStatus is NotSynced, SyncedWithError, DataIsWrong
        /// or Queued. No match and an error both give null rather than an empty list, so callers
        /// must check for null.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.List<PacketParser.Entities.CompositeKeys.LastPriceCompositeKey>> GetAllNotSentAsync(string tranName)
        {
            if (IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().Name);
            }
            using (PacketParser.Entities.JaegerMonitor _monitor = new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    var lst = await _asyncConnection.Table<EntityCache.Entities.LastPrice>().Where(x => x.ServerStatus == PacketParser.Entities.ServerStatusForClient.NotSynced || x.ServerStatus == PacketParser.Entities.ServerStatusForClient.SyncedWithError || x.ServerStatus == PacketParser.Entities.ServerStatusForClient.DataIsWrong || x.ServerStatus == PacketParser.Entities.ServerStatusForClient.Queued)?.ToListAsync();
                    if (lst != null && lst.Any())
                    {
                        return lst?.Select(q => new PacketParser.Entities.CompositeKeys.LastPriceCompositeKey()
                        {
                            ProductGuid = q.PrdGuid,
                            TafsilGuid = q.TafsilGuid
                        }).ToList();
                    }
                    return null;
                }
                catch (System.Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }

        }

        /// <summary>
        /// Counts every row in the table; status and tranName are not read, and disposal is not
        /// checked.
        /// </summary>
        public System.Threading.Tasks.Task<int> DbCountAsync(bool? status, string tranName)
        {
            return _asyncConnection.Table<EntityCache.Entities.LastPrice>().CountAsync();
        }

        /// <summary>
        /// Writes one item at once under the semaphore, mapped with Context.Guid. Empty product or
        /// account guids throw ArgumentException, which is rethrown, as is ThreadAbortException, so
        /// neither is retried. Other exceptions retry after one second until tryCount drops below
        /// zero, so tryCount 0 gives two attempts. A null item throws NullReferenceException at the
        /// first guid check and is retried like any other failure.
        /// </summary>
        public async System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(EntityCache.Business.LastPriceBusiness item, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().FullName);
            }
            using (PacketParser.Entities.JaegerMonitor _monitor = new PacketParser.Entities.JaegerMonitor())
            {

                PacketParser.BusinessLayer.ReturnedSaveFuncInfo ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();

                try
                {
                    if (item.PrdGuid == System.Guid.Empty)
                    {
                        throw new System.ArgumentException("Product guid can not be empty", nameof(item));
                    }
                    if (item.TafsilGuid == System.Guid.Empty)
                    {
                        throw new System.ArgumentException("Tafsil guid can not be empty", nameof(item));
                    }

                    var temp = await MapToDatabase.MapAsync(Context.Guid, item);
                    await Locks.DbSemaphore.WaitAsync();

                    try
                    {
                        await _asyncConnection.InsertOrReplaceAsync(temp);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                    return ret;
                }
                catch (System.Threading.ThreadAbortException)
                {
                    throw;
                }
                catch (System.ArgumentException)
                {
                    throw;
                }
                catch (System.Exception ex)
                {
                    if (tryCount >= 0)
                    {
                        await System.Threading.Tasks.Task.Delay(1000);
                        return await SaveAsync(item, --tryCount, tranName: tranName);
                    }
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);

                    return ret;
                }
            }
        }

        /// <summary>
        /// Maps all items first, then inserts them in one transaction under the semaphore, so an
        /// exception during the inserts rolls back the whole set. Nothing is caught or retried
        /// here: mapping, semaphore and database exceptions reach the caller, and a null items
        /// argument throws from ToList.
        /// </summary>
        public async System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveRangeAsync(System.Collections.Generic.IEnumerable<EntityCache.Business.LastPriceBusiness> items, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new System.ObjectDisposedException(this.GetType().FullName);
            }
            var temps = await MapToDatabase.MapListAsync(Context.Guid, items.ToList());
            await Locks.DbSemaphore.WaitAsync();
            try
            {
                await _asyncConnection.RunInTransactionAsync((SQLite.SQLiteConnection tran) =>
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
            return new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
        }
        /// <summary>
        /// Copies the same set of fields in both directions, and the business-side copy also
        /// receives the context guid. Each MapAsync returns null for a null source and otherwise
        /// fills the given destination in place or a new one. On an exception it logs it and
        /// returns the destination as filled so far. Neither method awaits anything, so their tasks
        /// are complete when they return.
        /// </summary>
        private class mapper : PacketParser.Mapping.IItemAsyncMapper<EntityCache.Business.LastPriceBusiness, EntityCache.Entities.LastPrice>, PacketParser.Mapping.IItemAsyncMapper<EntityCache.Entities.LastPrice, EntityCache.Business.LastPriceBusiness>
        {
            public async System.Threading.Tasks.Task<EntityCache.Entities.LastPrice> MapAsync(string contextGuid, EntityCache.Business.LastPriceBusiness source, EntityCache.Entities.LastPrice destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                    {
                        destination = new EntityCache.Entities.LastPrice();
                    }



                    destination.PrdGuid = source.PrdGuid;


                    destination.TafsilGuid = source.TafsilGuid;


                    destination.Date = source.Date;


                    destination.Modified = source.Modified;


                    destination.Price = source.Price;


                    destination.Invalidated = source.Invalidated;



                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;

                }
                catch (System.Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }
            public async System.Threading.Tasks.Task<EntityCache.Business.LastPriceBusiness> MapAsync(string contextGuid, EntityCache.Entities.LastPrice source, EntityCache.Business.LastPriceBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                    {
                        // The context guid is passed to the constructor and assigned again below,
                        // so a destination supplied by the caller also takes the new context.
                        destination = new EntityCache.Business.LastPriceBusiness(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;



                    destination.PrdGuid = source.PrdGuid;

                    destination.TafsilGuid = source.TafsilGuid;

                    destination.Date = source.Date;

                    destination.Modified = source.Modified;

                    destination.Price = source.Price;

                    destination.Invalidated = source.Invalidated;



                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;

                }
                catch (System.Exception ex)
                {
                    PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;


            }

            /// <summary>
            /// Both list forms hand the work to MapperUtilities.MapListAsync with this mapper as
            /// the item mapper; the token is not passed on.
            /// </summary>
            public System.Threading.Tasks.Task<System.Collections.Generic.List<EntityCache.Entities.LastPrice>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<EntityCache.Business.LastPriceBusiness> source, System.Collections.Generic.List<EntityCache.Entities.LastPrice> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
            }

            public System.Threading.Tasks.Task<System.Collections.Generic.List<EntityCache.Business.LastPriceBusiness>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<EntityCache.Entities.LastPrice> source, System.Collections.Generic.List<EntityCache.Business.LastPriceBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public System.Threading.Tasks.Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName = null) => DbCountAsync(status, tranName);
        public System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<EntityCache.Business.LastPriceBusiness>> GetAllAsync(CancellationToken token, string tranName = null) => GetAllAsync(tranName);

        /// <summary>
        /// The last price kept for the product and account pair (one row at most, as the pair is
        /// the key). The store keeps no document type, so asType does not narrow the result.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<EntityCache.Business.LastPriceBusiness>> GetAllAsync(System.Guid productGuid, System.Guid tafsilGuid, PacketParser.Entities.Document asType, CancellationToken token, string tranName)
        {
            try
            {
                // No IsDisposed check or semaphore here. A pair with no row gives an empty list,
                // while an error is logged and gives null.
                var rows = await _asyncConnection.Table<EntityCache.Entities.LastPrice>().Where(q => q.PrdGuid == productGuid && q.TafsilGuid == tafsilGuid).ToListAsync();
                return await MapFromDatabase.MapListAsync(Context.Guid, rows);
            }
            catch (System.Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }

        /// <summary>
        /// The last prices kept for the order's account and each product of its lines. The store
        /// keeps no document type, so asType does not narrow the result.
        /// </summary>
        public async System.Threading.Tasks.Task<System.Collections.Generic.IEnumerable<EntityCache.Business.LastPriceBusiness>> GetAllAsync(System.Guid orderGuid, PacketParser.Entities.Document asType, CancellationToken token, string tranName)
        {
            try
            {
                // A missing order gives an empty list, which differs from an error: an error is
                // logged and gives null.
                var order = await _asyncConnection.Table<EntityCache.Entities.Order>().FirstOrDefaultAsync(q => q.Guid == orderGuid);
                if (order == null)
                {
                    return new System.Collections.Generic.List<EntityCache.Business.LastPriceBusiness>();
                }
                var tafsilGuid = order.TafsilGuid;
                // Collects the distinct product guids of the order's lines, so lines for P1, P1
                // and P2 give P1 and P2.
                var products = (await _asyncConnection.Table<EntityCache.Entities.Details.OrderDetail>().Where(q => q.MasterGuid == orderGuid).ToListAsync())
                    .Select(q => q.ProductGuid).Distinct().ToList();
                // Only the account filter runs in SQL; the product filter runs in memory. With
                // last-price rows for P1 and P3 under the order's account and order products P1
                // and P2, only the P1 row is returned.
                var rows = (await _asyncConnection.Table<EntityCache.Entities.LastPrice>().Where(q => q.TafsilGuid == tafsilGuid).ToListAsync())
                    .Where(q => products.Contains(q.PrdGuid)).ToList();
                return await MapFromDatabase.MapListAsync(Context.Guid, rows);
            }
            catch (System.Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
        /// <summary>
        /// Like the two overloads above, these drop the token and call the method of the same name
        /// without one.
        /// </summary>
        public System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(EntityCache.Business.LastPriceBusiness item, short tryCount, CancellationToken token, string tranName = null) => SaveAsync(item, tryCount, tranName);
        public System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveRangeAsync(System.Collections.Generic.IEnumerable<EntityCache.Business.LastPriceBusiness> items, short tryCount, CancellationToken token, string tranName = null) => SaveRangeAsync(items, tryCount, tranName);
        public System.Threading.Tasks.Task<System.Collections.Generic.List<PacketParser.Entities.CompositeKeys.LastPriceCompositeKey>> GetAllNotSentAsync(CancellationToken token, string tranName = null) => GetAllNotSentAsync(tranName);
        public System.Threading.Tasks.Task<EntityCache.Business.LastPriceBusiness> GetAsync(PacketParser.Entities.CompositeKeys.LastPriceCompositeKey key, CancellationToken token, string tranName = null) => GetAsync(key, tranName);
        public System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveAllAsync(System.Collections.Generic.List<EntityCache.Business.LastPriceBusiness> lst, bool flush, short tryCount, CancellationToken token, string tranName = null) => SaveAllAsync(lst, flush, tryCount, tranName);

    }
}
