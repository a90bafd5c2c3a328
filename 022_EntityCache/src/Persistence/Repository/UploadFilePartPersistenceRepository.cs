/*
 * Stores the parts of an uploaded file in a SQLite table through sqlite-net's async connection and
 * returns them as UploadFilePartBusiness objects. Each row holds the part's file id, order, sent
 * flag, next retry time and raw bytes. The nested mapper copies every field except the bytes, so
 * bytes are written only by SaveAsync and read only by GetBytesAsync. Writes and most reads wait
 * on the shared Locks.DbSemaphore, while the count, file id and byte lookups query without it.
 * Errors are logged to WebErrorLog and turned into null, 0, Guid.Empty or an error-carrying
 * ReturnedSaveFuncInfo, and writes given a tryCount retry themselves after one-second pauses.
 */
using System.Threading;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;

namespace EntityCache.Persistence.Repository
{
    public class UploadFilePartPersistenceRepository : PersistenceRepository<UploadFilePartBusiness, UploadFilePart>, IUploadFilePartRepository
    {
        /// <summary>
        /// Always true, telling the base repository that part rows carry a Status, which the mapper
        /// copies in both directions.
        /// </summary>
        public override bool HasStatus
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Always true; Modified is likewise copied by both mapping directions.
        /// </summary>
        public override bool HasModified
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// One instance serves as both MapFromDatabase and MapToDatabase; Dispose sets it to null,
        /// after which both properties return null.
        /// </summary>
        mapper Mapper { get; set; } = new mapper();

        public UploadFilePartPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        /// <summary>
        /// Reads one part by its Guid. The disposed check sits inside the try, so after Dispose it
        /// is caught, logged and turned into a null result, and a missing row also maps to null.
        /// </summary>
        public async Task<UploadFilePartBusiness> GetAsync(Guid id, string traName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor(nameof(GetAsync)))
            {
                try
                {
                    await Locks.DbSemaphore.WaitAsync();
                    if (IsDisposed)
                    {
                        throw new ObjectDisposedException(GetType().Name);
                    }

                    // FirstOrDefaultAsync yields null when no row matches, and the mapper turns a
                    // null source into a null result.
                    UploadFilePart uploadFilePart = await this.AsyncConnection.Table<UploadFilePart>().FirstOrDefaultAsync(w => w.Guid == id);

                    return await this.MapFromDatabase.MapAsync(ContextGuid, uploadFilePart);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
            }
        }

        /// <summary>
        /// Picks parts that are due for sending. The status filter is applied only when a value is
        /// given, so null means any status.
        /// </summary>
        public async Task<IEnumerable<UploadFilePartBusiness>> GetLastFilePartAsync(int top, bool? status, string traName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (JaegerMonitor monitor = new JaegerMonitor(nameof(GetLastFilePartAsync)))
            {
                try
                {
                    await Locks.DbSemaphore.WaitAsync();

                    // Only unsent rows whose NextTry has been reached by the local clock qualify;
                    // SetRetryAsync pushes NextTry forward to hold a part back.
                    AsyncTableQuery<UploadFilePart> query = AsyncConnection.Table<UploadFilePart>().Where(w => w.IsSent == false && w.NextTry <= DateTime.Now);
                    if (status.HasValue)
                    {
                        query = query.Where(q => q.Status == status);
                    }

                    // Ordering by NextTry before Take returns the longest-waiting parts first.
                    // With top 5 and status true, the result holds at most five unsent parts with
                    // Status true, earliest NextTry first.
                    return await this.MapFromDatabase.MapListAsync(ContextGuid, await query.OrderBy(o => o.NextTry).Take(top).ToListAsync());
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
            }
        }

        /// <summary>
        /// Marks every part of a file as unsent again, so GetLastFilePartAsync will pick them up
        /// once their NextTry is due.
        /// </summary>
        public async Task ResetSentAsync(Guid fileId, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (JaegerMonitor monitor = new JaegerMonitor(nameof(ResetSentAsync)))
            {
                try
                {
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        // The inner finally releases the semaphore before the catch runs, so a
                        // retry below can take it again.
                        await this.AsyncConnection.ExecuteAsync("UPDATE UploadFilePart Set IsSent=0 WHERE FileId = ?", fileId);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                }
                catch (Exception ex)
                {
                    // With tryCount 2 and every attempt failing, there are three updates and two
                    // one-second waits. Each level logs its own exception after the deeper call
                    // returns, giving three log entries, and nothing is rethrown.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        await ResetSentAsync(fileId, --tryCount, tranName);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
            }
        }

        /// <summary>
        /// Counts every part row of the file, sent or not, without waiting on the semaphore. An
        /// error is logged and reported as 0, the same result as a file with no parts.
        /// </summary>
        public async Task<int> GetTotalPartCountAsync(Guid fileId, string traName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (JaegerMonitor monitor = new JaegerMonitor(nameof(GetTotalPartCountAsync)))
            {
                try
                {
                    // The predicate is passed to CountAsync, so the count is done by the query
                    // rather than by loading rows.
                    return await this.AsyncConnection.Table<UploadFilePart>().CountAsync(w => w.FileId == fileId);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return 0;
                }
            }
        }

        /// <summary>
        /// Counts only the sent parts; compared with GetTotalPartCountAsync, this tells how many
        /// parts of a file are still outstanding.
        /// </summary>
        public async Task<int> GetPartSentCountAsync(Guid fileId, string traName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (JaegerMonitor monitor = new JaegerMonitor(nameof(GetPartSentCountAsync)))
            {
                try
                {
                    return await this.AsyncConnection.Table<UploadFilePart>().CountAsync(w => w.FileId == fileId && w.IsSent == true);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return 0;
                }
            }
        }

        /// <summary>
        /// Builds part file names in upload order. Parts with Order 2, 0 and 1 come back as the
        /// Order 0, 1 and 2 Guids, each followed by ".tmp".
        /// </summary>
        public async Task<List<string>> GetFileOrderAsync(Guid fileId, string traName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (JaegerMonitor monitor = new JaegerMonitor(nameof(GetFileOrderAsync)))
            {
                try
                {
                    await Locks.DbSemaphore.WaitAsync();
                    // Rows are fetched, sorted by Order in the query and materialised once; Select
                    // then projects the already loaded list, so enumerating guids twice does not
                    // query again.
                    IEnumerable<Guid> guids = (await this.AsyncConnection.Table<UploadFilePart>().Where(w => w.FileId == fileId).OrderBy(o => o.Order).ToListAsync()).Select<UploadFilePart, Guid>(s => s.Guid);
                    List<string> strs = new List<string>(guids.Count());
                    foreach (Guid item in guids)
                    {
                        strs.Add(item.ToString() + ".tmp");
                    }
                    return strs;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
            }
        }

        /// <summary>
        /// Deletes all parts of a file. The semaphore is taken before the try, so the finally must
        /// not release a slot that was never obtained.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAllAsync(Guid fileid, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (JaegerMonitor monitor = new JaegerMonitor(nameof(RemoveAllAsync)))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                await Locks.DbSemaphore.WaitAsync();
                // Records whether this call still holds the semaphore; the retry path releases it
                // early and clears this so the finally does not release a second time.
                bool held = true;
                try
                {
                    await AsyncConnection.Table<UploadFilePart>().DeleteAsync(w => w.FileId == fileid);
                }
                catch (Exception ex)
                {
                    // With tryCount 1, a failed delete releases, waits a second and calls again
                    // with 0. If that also fails it logs and returns the error, which the outer
                    // call passes on unchanged.
                    if (tryCount > 0)
                    {
                        Locks.DbSemaphore.Release();
                        held = false;
                        await Task.Delay(1000);
                        // The semaphore is released before the retry, so the nested call can take
                        // it before deleting. Its result is returned.
                        return await RemoveAllAsync(fileid, --tryCount, tranName);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    // Reached only when no tries are left, so the last error is returned.
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    if (held)
                        Locks.DbSemaphore.Release();
                }
                return ret;
            }
        }

        /// <summary>
        /// Marks one part, identified by its own Guid, as sent. An empty ReturnedSaveFuncInfo means
        /// success, and after the last failed try it carries the exception.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SetSentAsync(Guid filePart, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            using (JaegerMonitor monitor = new JaegerMonitor(nameof(SetSentAsync)))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                await Locks.DbSemaphore.WaitAsync();
                bool held = true;
                try
                {
                    // Only the IsSent column changes; NextTry and RetryCount stay as they were.
                    await AsyncConnection.ExecuteAsync("UPDATE UploadFilePart Set IsSent=1 WHERE Guid = ?", filePart);
                }
                catch (Exception ex)
                {
                    if (tryCount > 0)
                    {
                        Locks.DbSemaphore.Release();
                        held = false;
                        await Task.Delay(1000);
                        // Same retry pattern as RemoveAllAsync: the semaphore is released before
                        // the nested call, and its result is returned.
                        return await SetSentAsync(filePart, --tryCount, tranName);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    if (held)
                        Locks.DbSemaphore.Release();
                }
                return ret;
            }
        }

        /// <summary>
        /// Looks up the file a part belongs to, without the semaphore. An error yields Guid.Empty.
        /// </summary>
        public async Task<Guid> GetFileIdAsync(Guid filePart, string traName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (JaegerMonitor monitor = new JaegerMonitor(nameof(GetFileIdAsync)))
            {
                try
                {
                    // ExecuteScalarAsync reads the first column of the first row, so the query
                    // returns a single FileId.
                    return await AsyncConnection.ExecuteScalarAsync<Guid>("SELECT FileId FROM UploadFilePart WHERE Guid=?", filePart);
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return Guid.Empty;
                }

            }
        }

        /// <summary>
        /// Inserts a new part row. When bytes is null, the bytes already stored under the item's
        /// Guid are reused.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(UploadFilePartBusiness item, byte[] bytes, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (JaegerMonitor monitor = new JaegerMonitor(nameof(SaveAsync)))
            {
                try
                {
                    // Mapping runs inside the try, so a mapping failure is retried the same way as
                    // a failed insert.
                    UploadFilePart dbobject = await this.MapToDatabase.MapAsync(ContextGuid, item);
                    // GetBytesAsync does not wait on the semaphore, so it can run before WaitAsync
                    // without blocking. If no stored row exists, Bytes ends up null.
                    dbobject.Bytes = bytes == null ? await GetBytesAsync(item.Guid, tranName) : bytes;
                    // The semaphore covers only the insert, and the inner finally releases it
                    // before any retry in the catch below.
                    await Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        await this.AsyncConnection.InsertAsync(dbobject);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }
                    return new ReturnedSaveFuncInfo();
                }
                catch (Exception ex)
                {
                    // Each retry maps the item again and, if bytes was null, re-reads the stored
                    // bytes; tryCount 2 allows three attempts in all.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        // The lock is released by the inner finally before this point; the result
                        // of the retry is returned.
                        return await SaveAsync(item, bytes, --tryCount, tranName);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return new ReturnedSaveFuncInfo(ex);
                }
            }
        }

        /// <summary>
        /// Returns only the stored byte content of a part, or null when the row is missing or the
        /// read fails; no semaphore is taken.
        /// </summary>
        public async Task<byte[]> GetBytesAsync(Guid guid, string traName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (JaegerMonitor monitor = new JaegerMonitor(nameof(GetBytesAsync)))
            {
                try
                {
                    // The null-conditional access turns a missing row into a null result instead
                    // of an exception.
                    return (await AsyncConnection.Table<UploadFilePart>().FirstOrDefaultAsync(p => p.Guid == guid))?.Bytes;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Sets the time from which the part is eligible again in GetLastFilePartAsync. The
        /// parameter is the absolute time to store, not a count of minutes.
        /// </summary>
        public async Task SetRetryAsync(DateTime addMinutes, Guid guid, string traName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (JaegerMonitor monitor = new JaegerMonitor(nameof(SetRetryAsync)))
            {
                try
                {

                    await Locks.DbSemaphore.WaitAsync();
                    // The raw Ticks of the given DateTime are written as the NextTry column value.
                    await AsyncConnection.ExecuteAsync("Update UploadFilePart SET NextTry=? WHERE Guid=?", addMinutes.Ticks, guid);

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
            }
        }

        /// <summary>
        /// Set once by Dispose and never cleared; most methods check it before any database work.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Repeated calls return at once, so base.Dispose runs only on the first call. Errors are
        /// logged rather than thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                // The flag is set before cleanup, so a failure in base.Dispose still leaves the
                // repository marked as disposed.
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Returns the shared mapper for the row-to-business direction; it is null after Dispose.
        /// </summary>
        public override IItemAsyncMapper<UploadFilePart, UploadFilePartBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }

        /// <summary>
        /// Returns the same object for the business-to-row direction.
        /// </summary>
        public override IItemAsyncMapper<UploadFilePartBusiness, UploadFilePart> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

        /// <summary>
        /// Implements both mapping directions on one class. The single-item maps copy matching
        /// fields, and the list maps hand each element back to them through MapperUtilities.
        /// </summary>
        class mapper : IItemAsyncMapper<UploadFilePartBusiness, UploadFilePart>, IItemAsyncMapper<UploadFilePart, UploadFilePartBusiness>
        {
            /// <summary>
            /// Business-to-row mapping. A null source gives null, and a missing destination is
            /// created; Bytes is left untouched, so callers set it themselves, as SaveAsync does.
            /// </summary>
            public async Task<UploadFilePart> MapAsync(string contextGuid, UploadFilePartBusiness source, UploadFilePart destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        return destination = null;
                    }

                    if (destination == null)
                    {
                        destination = new UploadFilePart();
                    }

                    // Fields are copied one by one into either a new or a caller-supplied row,
                    // overwriting these columns on an existing object.
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.Order = source.Order;
                    destination.FileId = source.FileId;
                    destination.RetryCount = source.RetryCount;
                    destination.IsSent = source.IsSent;
                    destination.NextTry = source.NextTry;

                }
                catch (Exception ex)
                {
                    // On an error, the partly filled destination is still returned, not null.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);

                }

                return destination;
            }

            /// <summary>
            /// Row-to-business mapping; a new business object is built with the given context id
            /// when none is supplied.
            /// </summary>
            public async Task<UploadFilePartBusiness> MapAsync(string contextGuid, UploadFilePart source, UploadFilePartBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        return destination = null;
                    }

                    if (destination == null)
                    {
                        destination = new UploadFilePartBusiness(contextGuid);
                    }

                    // ContextGuid is reassigned even on a supplied destination, so the result
                    // always carries the context passed to this call.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.Order = source.Order;
                    destination.FileId = source.FileId;
                    destination.RetryCount = source.RetryCount;
                    destination.IsSent = source.IsSent;
                    destination.NextTry = source.NextTry;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// List mapping delegates to MapperUtilities with this mapper as the per-item
            /// converter; the second overload does the same in the other direction.
            /// </summary>
            public Task<List<UploadFilePart>> MapListAsync(string contextGuid, IEnumerable<UploadFilePartBusiness> source, List<UploadFilePart> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<UploadFilePartBusiness>> MapListAsync(string contextGuid, IEnumerable<UploadFilePart> source, List<UploadFilePartBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<byte[]> GetBytesAsync(Guid guid, CancellationToken token, string traName = null) => GetBytesAsync(guid, traName);
        public Task<Guid> GetFileIdAsync(Guid filePart, CancellationToken token, string traName = null) => GetFileIdAsync(filePart, traName);
        public Task<List<string>> GetFileOrderAsync(Guid fileId, CancellationToken token, string traName = null) => GetFileOrderAsync(fileId, traName);
        public Task<IEnumerable<UploadFilePartBusiness>> GetLastFilePartAsync(int top, bool? status, CancellationToken token, string traName = null) => GetLastFilePartAsync(top, status, traName);
        public Task<int> GetPartSentCountAsync(Guid fileId, CancellationToken token, string traName = null) => GetPartSentCountAsync(fileId, traName);
        public Task<int> GetTotalPartCountAsync(Guid fileId, CancellationToken token, string traName = null) => GetTotalPartCountAsync(fileId, traName);
        public Task<ReturnedSaveFuncInfo> RemoveAllAsync(Guid fileid, short tryCount, CancellationToken token, string tranName = null) => RemoveAllAsync(fileid, tryCount, tranName);
        public Task ResetSentAsync(Guid fileId, short tryCount, CancellationToken token, string tranName = null) => ResetSentAsync(fileId, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> SaveAsync(UploadFilePartBusiness item, byte[] bytes, short tryCount, CancellationToken token, string tranName = null) => SaveAsync(item, bytes, tryCount, tranName);
        public Task SetRetryAsync(DateTime addMinutes, Guid guid, CancellationToken token, string traName = null) => SetRetryAsync(addMinutes, guid, traName);
        public Task<ReturnedSaveFuncInfo> SetSentAsync(Guid filePart, short tryCount, CancellationToken token, string tranName = null) => SetSentAsync(filePart, tryCount, tranName);

    }
}
