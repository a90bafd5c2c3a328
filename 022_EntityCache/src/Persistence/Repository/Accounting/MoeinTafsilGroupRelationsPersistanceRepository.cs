/*
 * Stores and reads the links between a moein and a tafsil group in a SQLite table, where each row
 * holds just those two Guids. Reads filter the table and turn the rows into business objects
 * through the nested mapper, which also maps the other way for the base repository. RemoveAsync
 * deletes while holding the shared database semaphore. Like GetAsync, it retries a failed call
 * after one second while tryCount lasts, then logs the error and returns it in the result. The
 * read and delete methods throw ObjectDisposedException once Dispose has run.
 */
using System.Threading;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
namespace EntityCache.Persistence.Repository.Accounting
{
    /// <summary>
    /// Rows are selected and deleted by MoeinGuid or TafsilGroupGuid, not by a key of their own.
    /// </summary>
    internal class MoeinTafsilGroupRelationsPersistanceRepository : PersistenceNoGuidRepository<MoeinTafsilGroupRelationsBusiness, MoeinTafsilGroupRelations>, IMoeinTafsilGroupRelationsRepository
    {
        /// <summary>
        /// This field is only assigned and cleared in this class; queries go through the base
        /// AsyncConnection.
        /// </summary>
        private SQLiteAsyncConnection connectionAync;
        /// <summary>
        /// One instance serves both mapping directions; Dispose sets it to null, after which
        /// MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public MoeinTafsilGroupRelationsPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            connectionAync = asyncConnection;
        }
        /// <summary>
        /// Both filters are optional and combine with AND: with moeinGuid A and tafsilLevelGuid
        /// null the query is MoeinGuid == A, and with both null every row comes back. Errors are
        /// logged and null is returned instead of an exception, so callers must check for null.
        /// </summary>
        public async Task<IEnumerable<MoeinTafsilGroupRelationsBusiness>> GetAllAsync(Guid? moeinGuid,Guid? tafsilLevelGuid, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using (JaegerMonitor jmp = new JaegerMonitor())
            {

                try
                {

                    // The query is only composed here; the Where calls narrow it and nothing runs
                    // until ToListAsync.
                    var temp = AsyncConnection.Table<MoeinTafsilGroupRelations>();
                    if (moeinGuid.HasValue)
                    {
                        temp = temp.Where(x => x.MoeinGuid == moeinGuid);
                    }
                    if (tafsilLevelGuid.HasValue)
                    {
                        temp = temp.Where(x => x.TafsilGroupGuid == tafsilLevelGuid);
                    }

                    return await MapFromDatabase.MapListAsync(ContextGuid, await temp.ToListAsync());

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex,"", "GetAllAsync");
                    return null;
                }
            }
        }
        /// <summary>
        /// moeinGuid takes precedence: when it has a value, rows are deleted by moein only and
        /// tafsilGroupGuid is ignored. When both are null, nothing is deleted but the semaphore is
        /// still taken and released.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid? moeinGuid, Guid? tafsilGroupGuid, short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using (JaegerMonitor jmp = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {

                    // An empty moeinGuid returns an error-free result before the lock is taken, so
                    // it never falls through to the tafsil group delete.
                    if (moeinGuid == Guid.Empty)
                        return new ReturnedSaveFuncInfo();

                    try
                    {
                        // Deletes run one at a time under the shared DbSemaphore; the finally
                        // releases it even when the delete throws, before the outer catch decides
                        // on a retry.
                        await Locks.DbSemaphore.WaitAsync();
                        if (moeinGuid != null)
                            await AsyncConnection.QueryAsync<MoeinTafsilGroupRelations>("delete from MoeinTafsilGroupRelations where MoeinGuid = ?", moeinGuid);
                        else if (tafsilGroupGuid != null)
                            await AsyncConnection.QueryAsync<MoeinTafsilGroupRelations>("delete from MoeinTafsilGroupRelations where TafsilGroupGuid = ?", tafsilGroupGuid);
                    }
                    finally
                    {
                        Locks.DbSemaphore.Release();
                    }

                    return new ReturnedSaveFuncInfo();

                }
                catch (System.Threading.ThreadAbortException)
                {
                    // Thread aborts are passed on at once, with no retry and no logging.
                    throw;
                }
                catch (Exception ex)
                {
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        // Each retry passes tryCount minus one, so tryCount 2 gives three attempts
                        // with one-second pauses before the error is logged.
                        return await RemoveAsync(moeinGuid, tafsilGroupGuid, --tryCount, tranName: tranName);
                    }
                    // When no retry is left, the failure is logged and added to the result, so
                    // the caller receives this attempt's error.
                    WebErrorLog.ErrorLogInstance.StartLog(ex,  "", "RemoveAsync");

                    ret.AddReturnedValue(ex, "", "RemoveAsync");
                }
                return ret;
            }
        }
        /// <summary>
        /// Reads the links of one moein; a failed read is retried after one second while tryCount
        /// lasts. The rows travel in the value of the returned ReturnedSaveFuncInfoWithValue.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> GetAsync(Guid moeinGuid, short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var ret = new ReturnedSaveFuncInfoWithValue<List<MoeinTafsilGroupRelationsBusiness>>();
            try
            {
                // Unlike GetAllAsync, the moein filter is always applied here, and Guid.Empty is
                // queried as it is.
                var rows = await AsyncConnection.Table<MoeinTafsilGroupRelations>().Where(x => x.MoeinGuid == moeinGuid).ToListAsync();
                ret.value = await MapFromDatabase.MapListAsync(ContextGuid, rows);
            }
            catch (Exception ex)
            {
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    // Retries work as in RemoveAsync: tryCount 1 gives two attempts in total.
                    return await GetAsync(moeinGuid, --tryCount, tranName);
                }
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "GetAsync");
                ret.AddReturnedValue(ex, "", "GetAsync");
            }
            // After a final failure, value is left unassigned and the error travels in the
            // returned object.
            return ret;
        }
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// IsDisposed is set before cleanup, so a second call returns at once; exceptions here are
        /// logged, never thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;

                IsDisposed = true;

                connectionAync = null;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, "", "Dispose");
            }
        }
        public override IItemAsyncMapper<MoeinTafsilGroupRelations, MoeinTafsilGroupRelationsBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<MoeinTafsilGroupRelationsBusiness, MoeinTafsilGroupRelations> MapToDatabase => Mapper;
        /// <summary>
        /// Copies only MoeinGuid and TafsilGroupGuid in each direction. A null source yields null,
        /// and a copy error is logged with the partly filled destination returned.
        /// </summary>
        class mapper :
            IItemAsyncMapper<MoeinTafsilGroupRelationsBusiness, MoeinTafsilGroupRelations>
            ,
            IItemAsyncMapper<MoeinTafsilGroupRelations, MoeinTafsilGroupRelationsBusiness>
        {
            public async Task<MoeinTafsilGroupRelations> MapAsync(string contextGuid, MoeinTafsilGroupRelationsBusiness source, MoeinTafsilGroupRelations destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return null;
                    }
                    if (destination == null)
                        destination = new MoeinTafsilGroupRelations();

                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGroupGuid = source.TafsilGroupGuid;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "", "MapAsync");
                }
                return destination;
            }

            public async Task<MoeinTafsilGroupRelationsBusiness> MapAsync(string contextGuid, MoeinTafsilGroupRelations source, MoeinTafsilGroupRelationsBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return null;
                    }
                    if (destination == null)
                        destination = new MoeinTafsilGroupRelationsBusiness(contextGuid);
                    // ContextGuid is set even on a destination passed in, so a reused object takes
                    // the caller's context.
                    destination.ContextGuid = contextGuid;

                    destination.MoeinGuid = source.MoeinGuid;
                    destination.TafsilGroupGuid = source.TafsilGroupGuid;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "", "MapAsync");
                }
                return destination;
            }

            public Task<List<MoeinTafsilGroupRelations>> MapListAsync(string contextGuid, IEnumerable<MoeinTafsilGroupRelationsBusiness> source, List<MoeinTafsilGroupRelations> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Both list forms hand each item to the single-item MapAsync of this mapper
                // through MapperUtilities.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
            }

            public Task<List<MoeinTafsilGroupRelationsBusiness>> MapListAsync(string contextGuid, IEnumerable<MoeinTafsilGroupRelations> source, List<MoeinTafsilGroupRelationsBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName: tranName);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<IEnumerable<MoeinTafsilGroupRelationsBusiness>> GetAllAsync(Guid? moeinGuid, Guid? tafsilLevelGuid, CancellationToken token, string tranName = null) => GetAllAsync(moeinGuid, tafsilLevelGuid, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid? moeinGuid, Guid? tafsilGroupGuid, short tryCount, CancellationToken token, string tranName = null) => RemoveAsync(moeinGuid, tafsilGroupGuid, tryCount, tranName);

    }
}
