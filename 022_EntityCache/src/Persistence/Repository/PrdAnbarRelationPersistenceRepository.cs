/*
 * Stores rows that tie a product (PrdGuid) to an anbar (AnbarGuid) with an Amount and a Min, in
 * SQLite through an async connection. The nested mapper converts between PrdAnbarRelationBusiness
 * objects and PrdAnbarRelation rows in both directions. Every write waits on the shared
 * EntityCache.Locks.DbSemaphore before it touches the connection and releases it in a finally
 * block; the read in GetAnbarRelationsAsync does not take it. Failures are logged through
 * WebErrorLog and returned inside a ReturnedSaveFuncInfo rather than thrown, and two methods retry
 * themselves after a one-second delay. Once Dispose has run, the methods that check IsDisposed
 * throw ObjectDisposedException.
 */
using System.Threading;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities.Anbar;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    internal partial class PrdAnbarRelationPersistenceRepository : PersistenceNoGuidRepository<EntityCache.Business.PrdAnbarRelationBusiness, EntityCache.Entities.Anbar.PrdAnbarRelation>, IPrdAnbarRelationRepository
    {
        /// <summary>
        /// One instance serves both mapping directions, since MapFromDatabase and MapToDatabase
        /// both return it; Dispose sets it to null, after which both properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();


        public PrdAnbarRelationPersistenceRepository(SQLite.SQLiteAsyncConnection asyncConnection, WebContextHolder context) :
            base(asyncConnection, context)
        {
        }

        /// <summary>
        /// Maps all items first, then writes them with InsertOrReplace inside one transaction, so
        /// the batch is committed together or rolled back together.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdAnbarRelationBusiness> items, short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);


            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();

                try
                {

                    // A null batch returns an empty result, which callers cannot tell apart from a
                    // successful save.
                    if (items == null)
                        return new ReturnedSaveFuncInfo();

                    // Mapping happens before the semaphore is taken, so the lock is held only for
                    // the database work.
                    var temp = await MapToDatabase.MapListAsync(ContextGuid, items);
                    try
                    {
                        // The semaphore is shared by every caller of
                        // EntityCache.Locks.DbSemaphore, so writes through it run one at a time.
                        await EntityCache.Locks.DbSemaphore.WaitAsync();
                        await AsyncConnection.RunInTransactionAsync(tran =>
                        {
                            foreach (var item in temp)
                            {
                                tran.InsertOrReplace(item);
                            }
                        });
                    }
                    finally
                    {
                        // Released in finally so that a failing transaction does not leave the
                        // semaphore held and block every later writer.
                        EntityCache.Locks.DbSemaphore.Release();
                    }
                    return new ReturnedSaveFuncInfo();

                }
                catch (System.Threading.ThreadAbortException)
                {
                    // Thread aborts are passed on untouched rather than logged or retried.
                    throw;
                }
                catch (System.Exception ex)
                {
                    // The test is tryCount >= 0, so a call with tryCount 2 runs with 2, 1, 0 and
                    // -1 before giving up, which is four attempts in all.
                    if (tryCount >= 0)
                    {
                        await Task.Delay(1000);
                        // Retries the whole call, including mapping, with the count lowered by
                        // one.
                        return await SaveRangeAsync(items, --tryCount, tranName);
                    }
                    // Logged only once the retries are used up, with the items serialized to JSON.
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "Data:" + Json.ToStringJson(items, false));
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        /// <summary>
        /// Adds prd.qt to the Amount of the row matching prd.PrdGuid and prd.depGuid, or creates
        /// that row with Amount equal to qt and Min 0. For example, a stored Amount of 10 and a qt
        /// of -3 leave 7. The read and the write both happen while the semaphore is held, so two
        /// updates that go through it cannot read the same old Amount. Errors are logged with prd
        /// as JSON and returned without a retry.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateAccountAsync(ProductsChanges prd, bool rollback, short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);


            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();

                try
                {

                    if (prd == null)
                        return new ReturnedSaveFuncInfo();

                    try
                    {
                        await EntityCache.Locks.DbSemaphore.WaitAsync();

                        // Both keys must match; the row is looked up by product and by prd.depGuid
                        // as its AnbarGuid.
                        var prdRel = await AsyncConnection.Table<PrdAnbarRelation>()
                            .FirstOrDefaultAsync(w => w.PrdGuid == prd.PrdGuid && w.AnbarGuid == prd.depGuid);

                        if (prdRel == null)
                        {
                            // Modified is set from local time only when a row is created.
                            prdRel = new PrdAnbarRelation()
                            {
                                Amount = prd.qt,
                                AnbarGuid = prd.depGuid,
                                Modified = DateTime.Now,
                                PrdGuid = prd.PrdGuid,
                                Min = 0
                            };
                        }
                        else
                        {
                            // Only Amount changes here; Min and Modified keep their stored values.
                            prdRel.Amount += prd.qt;
                        }

                        // InsertOrReplace writes both the new row and the updated one.
                        await AsyncConnection.InsertOrReplaceAsync(prdRel);
                    }
                    finally
                    {
                        EntityCache.Locks.DbSemaphore.Release();
                    }

                    // ret has had nothing added to it, so it reports success.
                    return ret;

                }
                catch (System.Threading.ThreadAbortException)
                {
                    throw;
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, "Data:" + Json.ToStringJson(prd, false));
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        /// <summary>
        /// Deletes every row whose PrdGuid is in prdGuids with a single SQL delete statement.
        /// Failures are retried while tryCount is above zero.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAnbarRelationsAsync(IEnumerable<Guid> prdGuids, short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);


            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();


                try
                {

                    // A null or empty list returns an empty result without touching the database;
                    // Count() enumerates the sequence.
                    if (prdGuids == null || prdGuids.Count() <= 0)
                        return new ReturnedSaveFuncInfo();

                    try
                    {
                        await EntityCache.Locks.DbSemaphore.WaitAsync();

                        // The GUIDs are joined with "','" so that the quotes added on the next
                        // line frame each one. Two GUIDs g1 and g2 give g1','g2 and so the clause
                        // in ('g1','g2'), while a single GUID is used as is.
                        var prdsDelete = prdGuids.Count() <= 1 ? prdGuids.ToList()[0].ToString() ?? "" : string.Join("','", prdGuids);

                        // QueryAsync runs the delete, and its returned list is ignored.
                        await AsyncConnection.QueryAsync<EntityCache.Entities.Anbar.PrdAnbarRelation>(
                            "delete from PrdAnbarRelation where PrdGuid in ('" + prdsDelete + "')");
                    }
                    finally
                    {
                        EntityCache.Locks.DbSemaphore.Release();
                    }
                    return new ReturnedSaveFuncInfo();

                }
                catch (System.Threading.ThreadAbortException)
                {
                    throw;
                }
                catch (System.Exception ex)
                {
                    // The test is tryCount > 0, so a call with tryCount 2 runs with 2, 1 and 0,
                    // which is three attempts in all.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        return await RemoveAnbarRelationsAsync(prdGuids, --tryCount, tranName);
                    }

                    // The final failure is logged without the GUID list.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        /// <summary>
        /// A null filter matches every row. With prdGuid set and dptGuid null, the query returns
        /// that product's rows across all anbars, and with both null it returns the whole table. On
        /// failure it logs and returns null, so null means an error and an empty list means no
        /// match.
        /// </summary>
        public async Task<List<PrdAnbarRelationBusiness>> GetAnbarRelationsAsync(Guid? prdGuid, Guid? dptGuid, string tranName)
        {
            // Progress marker written into the error log: 2 means the query failed and 3 means the
            // mapping failed.
            int line = 0;
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            line = 1;
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    line = 2;
                    var temp = await AsyncConnection.Table<PrdAnbarRelation>()
                        .Where(p =>
                                   (prdGuid == null || p.PrdGuid == prdGuid) &&
                                   (dptGuid == null || p.AnbarGuid == dptGuid)
                            ).ToListAsync();

                    line = 3;
                    return await MapFromDatabase.MapListAsync(ContextGuid, temp, new List<PrdAnbarRelationBusiness>());

                }
                catch (System.Threading.ThreadAbortException)
                {
                    throw;
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, string.Format("Line:{0},IsDispose is:{1}", line, IsDisposed));
                }

                // Reached only after an exception has been logged.
                return null;
            }
        }

        /// <summary>
        /// Maps one item and writes it with InsertOrReplace in a transaction. Errors are logged and
        /// returned once, with no retry and no separate handling of thread aborts.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(PrdAnbarRelationBusiness item, bool updateAmount, short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);


            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();

                try
                {

                    var temp = await MapToDatabase.MapAsync(ContextGuid, item);
                    // Taken before the try, so the finally releases only a semaphore that was
                    // actually acquired.
                    await EntityCache.Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        await AsyncConnection.RunInTransactionAsync(tran =>
                        {
                            tran.InsertOrReplace(temp);
                        });
                    }
                    finally
                    {
                        EntityCache.Locks.DbSemaphore.Release();
                    }
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        /// <summary>
        /// Same write path as the overridden SaveRangeAsync, but a failure is logged once and
        /// returned without a retry and without the item data.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdAnbarRelationBusiness> items, bool updateAmount, short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);


            using (var monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();

                try
                {

                    // Materializes the sequence once so that the mapper enumerates a list.
                    var temp = items?.ToList();

                    var temps = await MapToDatabase.MapListAsync(ContextGuid, temp);
                    await EntityCache.Locks.DbSemaphore.WaitAsync();
                    try
                    {
                        await AsyncConnection.RunInTransactionAsync(tran =>
                        {
                            foreach (var item in temps)
                            {
                                tran.InsertOrReplace(item);
                            }
                        });
                    }
                    finally
                    {
                        EntityCache.Locks.DbSemaphore.Release();
                    }
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }

        /// <summary>
        /// Not supported by this repository; it throws without checking IsDisposed.
        /// </summary>
        public Task<PrdAnbarRelationBusiness> GetAsync(int prdId, short dptId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Set only by Dispose and checked at the start of the read and write methods.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Dispose can be called more than once; later calls return at once. The flag is set before
        /// the mapper is cleared and the base is disposed, and any exception from the base is
        /// logged, not thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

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
        /// Not supported here; the CancellationToken form of this method forwards to it and throws
        /// too.
        /// </summary>
        public Task<IEnumerable<Models.Accounting.Prd.ProductOrderPointModel>> GetAllProductOrderpointsAsync(string tranName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the same mapper object as MapToDatabase; only the interface it is viewed through
        /// differs.
        /// </summary>
        public override IItemAsyncMapper<PrdAnbarRelation, PrdAnbarRelationBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }

        public override IItemAsyncMapper<PrdAnbarRelationBusiness, PrdAnbarRelation> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }

        /// <summary>
        /// Copies the same five fields, PrdGuid, AnbarGuid, Amount, Min and Modified, in each
        /// direction. The async methods contain no await and finish synchronously. On an exception
        /// they log it and return the destination as it stands, which may be partly filled.
        /// </summary>
        private class mapper : IItemAsyncMapper<PrdAnbarRelationBusiness, PrdAnbarRelation>, IItemAsyncMapper<EntityCache.Entities.Anbar.PrdAnbarRelation, PrdAnbarRelationBusiness>
        {
            /// <summary>
            /// A null source gives null. A destination passed in is reused and its five fields are
            /// overwritten, and otherwise a new row is created.
            /// </summary>
            public  async Task<EntityCache.Entities.Anbar.PrdAnbarRelation> MapAsync(string contextGuid, EntityCache.Business.PrdAnbarRelationBusiness source, EntityCache.Entities.Anbar.PrdAnbarRelation destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                    }
                    else
                    {
                        if (destination == null)
                        {
                            destination = new EntityCache.Entities.Anbar.PrdAnbarRelation();
                        }
                        destination.PrdGuid = source.PrdGuid;
                        destination.AnbarGuid = source.AnbarGuid;
                        destination.Amount = source.Amount;
                        destination.Min = source.Min;
                        destination.Modified = source.Modified;
                    }
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            public  async Task<EntityCache.Business.PrdAnbarRelationBusiness> MapAsync(string contextGuid, EntityCache.Entities.Anbar.PrdAnbarRelation source, EntityCache.Business.PrdAnbarRelationBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                    }
                    else
                    {
                        if (destination == null)
                        {
                            destination = new EntityCache.Business.PrdAnbarRelationBusiness(contextGuid);
                        }
                        // Set even on a destination passed in, so a reused business object always
                        // takes the caller's context.
                        destination.ContextGuid = contextGuid;

                        destination.PrdGuid = source.PrdGuid;
                        destination.AnbarGuid = source.AnbarGuid;
                        destination.Amount = source.Amount;
                        destination.Min = source.Min;
                        destination.Modified = source.Modified;
                    }
                }
                catch (System.Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// Delegates to MapperUtilities with this mapper, so each element goes through the
            /// matching single-item MapAsync.
            /// </summary>
            public Task<List<PrdAnbarRelation>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarRelationBusiness> source, List<PrdAnbarRelation> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<PrdAnbarRelationBusiness, PrdAnbarRelation>(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<PrdAnbarRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<PrdAnbarRelation> source, List<PrdAnbarRelationBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<PrdAnbarRelation, PrdAnbarRelationBusiness>(source, contextGuid, this, destination, tranName, 20);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<IEnumerable<Models.Accounting.Prd.ProductOrderPointModel>> GetAllProductOrderpointsAsync(CancellationToken token, string tranName = null) => GetAllProductOrderpointsAsync(tranName);
        /// <summary>
        /// The token is not passed on, so cancelling it has no effect on the call it forwards to.
        /// </summary>
        public Task<List<PrdAnbarRelationBusiness>> GetAnbarRelationsAsync(Guid? prdGuid, Guid? dptGuid, CancellationToken token, string tranName = null) => GetAnbarRelationsAsync(prdGuid, dptGuid, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAnbarRelationsAsync(IEnumerable<Guid> prdGuids, short tryCount, CancellationToken token, string tranName = null) => RemoveAnbarRelationsAsync(prdGuids, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> SaveAsync(PrdAnbarRelationBusiness item, bool updateAmount, short tryCount, CancellationToken token, string tranName = null) => SaveAsync(item, updateAmount, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdAnbarRelationBusiness> items, bool updateAmount, short tryCount, CancellationToken token, string tranName = null) => SaveRangeAsync(items, updateAmount, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> UpdateAccountAsync(ProductsChanges prd, bool rollback, short tryCount, CancellationToken token, string tranName = null) => UpdateAccountAsync(prd, rollback, tryCount, tranName);

    }

}
