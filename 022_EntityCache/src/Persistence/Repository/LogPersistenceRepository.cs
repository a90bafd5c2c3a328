/*
 * Stores and reads log entries in a SQLite table through an async connection, and converts between
 * the business form handed to callers and the row form the table holds. A nested mapper does both
 * conversions and is exposed as the repository's MapFromDatabase and MapToDatabase. Each of the
 * three query methods takes the same database semaphore before touching the table and releases it
 * in a finally block. Reads log any failure and return null instead of throwing, while the delete
 * retries after a pause before giving up. After Dispose, each of these methods throws
 * ObjectDisposedException.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    class LogPersistenceRepository : PersistenceRepository<LogBusiness, Log>, ILogRepository
    {

        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// Converts in both directions between LogBusiness and Log by copying the same seven
        /// fields, so one instance serves as both mapper interfaces.
        /// </summary>
        class mapper : IItemAsyncMapper<LogBusiness, Log>, IItemAsyncMapper<Log, LogBusiness>
        {
            /// <summary>
            /// A null source yields null. A supplied destination is overwritten in place; otherwise
            /// a new Log is made. If copying throws, the error is logged and the partly filled
            /// destination is returned instead of failing the call.
            /// </summary>
            public async Task<Log> MapAsync(string contextGuid, LogBusiness source, Log destination = null, string tranName = "", CancellationToken token = default)
            {

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new Log();

                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    destination.Message=source.Message;
                    destination.UserDescription = source.UserDescription;
                    destination.LogPart = source.LogPart;
                }
                catch (Exception ex)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }



                return destination;
            }

            /// <summary>
            /// Follows the same rules as the other direction, but a new LogBusiness is built with
            /// the context guid, and ContextGuid is set again so that a passed-in destination also
            /// ends up tied to this context.
            /// </summary>
            public async Task<LogBusiness> MapAsync(string contextGuid, Log source, LogBusiness destination = null, string tranName = "", CancellationToken token = default)
            {

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new LogBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    destination.Message = source.Message;
                    destination.UserDescription = source.UserDescription;
                    destination.LogPart = source.LogPart;
                }
                catch (Exception ex)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }



                return destination;
            }

            /// <summary>
            /// The list forms hand each element back to this mapper through the shared list helper
            /// and pass the optional destination list along.
            /// </summary>
            public async Task<List<Log>> MapListAsync(string contextGuid, IEnumerable<LogBusiness> source, List<Log> destination = null, string tranName = "", CancellationToken token = default)
            {
                return await MapperUtilities.MapListAsync<LogBusiness, Log>(source, contextGuid, this, destination, tranName);
            }


            public async Task<List<LogBusiness>> MapListAsync(string contextGuid, IEnumerable<Log> source, List<LogBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return await MapperUtilities.MapListAsync<Log, LogBusiness>(source, contextGuid, this, destination, tranName);
            }
        }

        /// <summary>
        /// Kept in a settable property so Dispose can drop it; after that, MapFromDatabase and
        /// MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; }=new mapper();

        public LogPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }


        /// <summary>
        /// Deletes every log row whose DateM is strictly earlier than Date. On failure it waits one
        /// second and calls itself with tryCount lowered by one, so tryCount 2 gives at most three
        /// attempts. When tryCount reaches 0, the error is logged and returned inside
        /// ReturnedSaveFuncInfo rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAllByDateAsync(DateTime Date, short tryCount,string tranName)
        {

            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);

            using (JaegerMonitor monitor = new JaegerMonitor("RemoveAllByDateAsync"))
            {

                try
                {

                    // The semaphore is taken before any table access and released in the finally
                    // below, so an exception in the delete cannot leave it held and stall later
                    // calls waiting on it.
                    await Locks.DbSemaphore.WaitAsync();

                    try
                    {
                        await AsyncConnection.Table<Log>().DeleteAsync(p => p.DateM < Date);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();

                    }


                    // An empty result means success; the form that carries an error is built only
                    // in the catch.
                    return new ReturnedSaveFuncInfo();

                }
                catch (ThreadAbortException)
                {

                    // A thread abort is passed straight up and is not retried.
                    throw;
                }
                catch (Exception ex)
                {

                    //Retry
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        // The inner finally has already released the semaphore, so the retry can
                        // take it again without deadlocking.
                        return await RemoveAllByDateAsync( Date, --tryCount, tranName);
                    }

                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return new ReturnedSaveFuncInfo(ex);

                }
               
            }

        }


        /// <summary>
        /// Reads log rows of every part. A null status returns rows of any status; otherwise only
        /// rows with that status come back. The rows are mapped to business objects for this
        /// context. Any failure is logged and the method returns null, so callers must test for
        /// null as well as for an empty list.
        /// </summary>
        public async Task<IEnumerable<LogBusiness>> GetAllWithOutCacheAsync(bool? status,string tranName)
        {

            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);

            using (JaegerMonitor monitor=new JaegerMonitor("GetAllWithOutCacheAsync"))
            {

            
                try
                {

                    await Locks.DbSemaphore.WaitAsync();

                    try
                    {
                        AsyncTableQuery<Log> query;

                        query = AsyncConnection.Table<Log>();

                        if (status != null)
                            query = query.Where(q => q.Status == status);

                        // The mapping runs while the semaphore is still held, because this return
                        // sits inside the try whose finally releases it.
                        return await MapFromDatabase.MapListAsync(ContextGuid, await query.ToListAsync());

                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();

                    }

                }
                catch (Exception ex)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    

                }
                return null;
            }
        }




        /// <summary>
        /// Works like GetAllWithOutCacheAsync but first limits rows to one LogPart. For example,
        /// part A with status false returns only the A rows whose Status is false.
        /// </summary>
        public async Task<IEnumerable<LogBusiness>> GetAllAsync(LogPartEnum part,bool? status,string tranName)
        {

            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);

            using (JaegerMonitor monitor=new JaegerMonitor("GetAllAsync"))
            {

            
                try
                {

                    await Locks.DbSemaphore.WaitAsync();

                    try
                    {
                        AsyncTableQuery<Log> query;

                        query = AsyncConnection.Table<Log>().Where(q=>q.LogPart==part);

                        if (status != null)
                            query = query.Where(q => q.Status == status);

                        return await MapFromDatabase.MapListAsync(ContextGuid, await query.ToListAsync());

                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();

                    }

                }
                catch (Exception ex)
                {

                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    

                }
                return null;
            }
        }

        #region Dispose

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Runs only once, because the flag is set first and a second call returns at once. The
        /// mapper is dropped before the base Dispose runs, and any exception is logged rather than
        /// thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {

                if (IsDisposed) return;

                IsDisposed = true;



                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {

                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
        #endregion


        public override IItemAsyncMapper<Log,LogBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<LogBusiness, Log> MapToDatabase => Mapper;
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<IEnumerable<LogBusiness>> GetAllAsync(LogPartEnum part, bool? status, CancellationToken token, string tranName = null) => GetAllAsync(part, status, tranName);
        public Task<IEnumerable<LogBusiness>> GetAllWithOutCacheAsync(bool? status, CancellationToken token, string tranName = null) => GetAllWithOutCacheAsync(status, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAllByDateAsync(DateTime Date, short tryCount, CancellationToken token, string tranName = null) => RemoveAllByDateAsync(Date, tryCount, tranName);

    }





}
