/*
 * Stores and reads DepEnteghal master records and their DepEnteghalDet detail rows through an
 * Acc_ModelContext taken from a shared ContextHolder, converting between DepEnteghal entities and
 * DepEnteghalBusiness objects with the nested mapper class. Each read fetches master rows and maps
 * them, then asks the detail repository for the rows under each master Guid and attaches them with
 * AddRangeToDetList. Writes require a transaction name and report outcomes or exceptions through a
 * ReturnedSaveFuncInfo rather than throwing. Reads accept an empty transaction name, and in that
 * case they dispose the context they fetched once they finish.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace JallaLio.Persistence.Repositories.Accounting
{

    /// <summary>
    /// Repository for DepEnteghal masters that delegates all detail-row work to a
    /// DepEnteghalDetPersistenceRepository built over the same ContextHolder, so masters and
    /// details resolve the same transaction by name.
    /// </summary>
    class DepEnteghalPersistenceRepository : IDepEnteghalRepository, IDisposable
    {

        /// <summary>
        /// Created in the constructor from the same ContextHolder as this repository, and used for
        /// every detail lookup, removal and save.
        /// </summary>
        private DepEnteghalDetPersistenceRepository depEnteghalDet;
        /// <summary>
        /// Source of contexts keyed by transaction name, and also of the Context and ContextGuid
        /// exposed below.
        /// </summary>
        protected ContextHolder dbContext;
        /// <summary>
        /// Makes Dispose idempotent: a second call returns before touching dbContext again.
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// Both mapping properties default to separate instances of the nested mapper and are
        /// settable, so another mapper can be plugged in without changing the methods that call
        /// them.
        /// </summary>
        public IItemAsyncMapper<DepEnteghal, DepEnteghalBusiness> MapFromDatabase { get; set; } = new mapper();
        public IItemAsyncMapper<DepEnteghalBusiness, DepEnteghal> MapToDatabase { get; set; } = new mapper();

        public DepEnteghalPersistenceRepository(ContextHolder db)
        {
            depEnteghalDet = new DepEnteghalDetPersistenceRepository(db);
            dbContext = db;
        }

        /// <summary>
        /// Counts master rows only. A null status counts all rows, true counts rows whose Status is
        /// true, and false counts the rest; for example, 5 rows with 3 active give 5, 3 and 2.
        /// </summary>
        public async Task<int> DbCountAsync(bool? status, CancellationToken token, string tranName)
        {
            int ret = 0;
            // A non-empty tranName yields the context of that transaction, which must stay open
            // for later calls, so only an empty name leads to disposal in finally.
            var dbcontext = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;

            try
            {
                if (status is null)
                    ret = dbcontext.DepEnteghals.Count();
                else if (status.Value)
                    ret = dbcontext.DepEnteghals.Count(q => q.Status);
                else
                    ret = dbcontext.DepEnteghals.Count(q => !q.Status);
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown unchanged, so callers still see the
                // failure.
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }


            return ret;
        }

        /// <summary>
        /// Both properties read through dbContext and therefore require that Dispose has not yet
        /// nulled it.
        /// </summary>
        public WebContextHolder Context => dbContext.Context;

        /// <summary>
        /// Passed to the mapper so that every DepEnteghalBusiness built here carries the context's
        /// Guid.
        /// </summary>
        public string ContextGuid => dbContext.Context.Guid;

        /// <summary>
        /// Marks every detail row and then every master row for deletion on the transaction's
        /// context. This method issues no save itself, so the removals stay tracked on that
        /// context.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAllAsync(short tryCount, CancellationToken token, string tranName)
        {
            // Every write method rejects an empty transaction name, because each one must operate
            // on a context that outlives the call.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            using var monitor = new JaegerMonitor();
            try
            {
                var dbcontext = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;


                // Detail rows are queued for removal before their masters; each set is first
                // materialised with ToList so that RemoveRange receives concrete entities.
                dbcontext.DepEnteghalDets?.RemoveRange(dbcontext.DepEnteghalDets?.ToList());
                dbcontext.DepEnteghals?.RemoveRange(dbcontext.DepEnteghals?.ToList());
            }
            catch (ThreadAbortException)
            {
                // ThreadAbortException is let through, while any other exception is logged and
                // stored in ret, so callers must inspect ret to detect failure.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Upserts one master and then replaces its detail rows with the item's LstEnteghalDet: the
        /// existing details under item.Guid are removed first, and the passed list is saved
        /// afterwards, so the stored details end up matching the list.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(DepEnteghalBusiness item, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var db = await dbContext.GetContextAsync(tranName);

                var dbcontext = db as Acc_ModelContext;

                // Passing a null destination makes the mapper build a fresh DepEnteghal entity,
                // which AddOrUpdateAsync then matches by its Guid.
                var dbItem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);

                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(dbItem, dbItem.Guid));

                // Removal must come before the save, or the old detail rows would stay next to the
                // new ones; a null LstEnteghalDet is forwarded as null.
                ret.AddReturnedValue(await depEnteghalDet.RemoveAsync(item.Guid, tryCount, token, tranName));
                ret.AddReturnedValue(await depEnteghalDet.SaveAsync(item.LstEnteghalDet?.ToList(), item.Guid, tryCount, token, tranName));

            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Each step's result and any exception are added to the same ret, so one object
                // carries the whole outcome of the save.
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<DepEnteghalBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Loads every master row synchronously with ToList, maps them, then runs one detail lookup
        /// per master and attaches the results to it.
        /// </summary>
        public async Task<IEnumerable<DepEnteghalBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {

            using var monitor = new JaegerMonitor();
            var dbcontext = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;

            try
            {
                // Uses the DbSet directly with no filter; the status overload below is the
                // filtered variant.
                var tmpDb = dbcontext.DepEnteghals;

                var query = await MapFromDatabase.MapListAsync(ContextGuid, tmpDb.ToList(), null, tranName, token);

                foreach (var itm in query)
                {
                    var temp = await depEnteghalDet.GetAllAsync(itm.Guid, token, tranName);
                    itm.AddRangeToDetList(temp);


                }


                return query;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        /// <summary>
        /// Alias of GetAsync(Guid) that shares its null and disposal behaviour.
        /// </summary>
        public Task<DepEnteghalBusiness> GetFromDatabaseAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Like the unfiltered GetAllAsync, but filters by status when one is given and returns
        /// null, not an empty sequence, when no rows match.
        /// </summary>
        public async Task<IEnumerable<DepEnteghalBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var dbcontext = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;

            try
            {
                var tmpDb = dbcontext.DepEnteghals as IQueryable<DepEnteghal>;

                // Comparing a bool against a bool? matches only rows whose Status equals
                // status.Value, because status is known to be non-null here.
                if (status is not null)
                    tmpDb = tmpDb.Where(q => q.Status == status);


                // Any runs its own query before the list is loaded, so a call with matching rows
                // hits the database for the check and again for the data.
                if (tmpDb is null || !tmpDb.Any()) return null;

                // Unlike the unfiltered overload, rows are loaded asynchronously with the token.
                var query = await MapFromDatabase.MapListAsync(ContextGuid, await tmpDb.ToListAsync(token), null, tranName, token);

                foreach (var itm in query)
                {
                    var temp = await depEnteghalDet.GetAllAsync(itm.Guid, token, tranName);
                    itm.AddRangeToDetList(temp);


                }


                return query;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        public Task<ReturnedSaveFuncInfo> KeepRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> items, short tryCount, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Deletes a master by Guid: its detail rows are removed through the detail repository
        /// first, and the master is then removed from the context. The result of the detail removal
        /// is returned in ret.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName)
        {

            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));


            using var monitor = new JaegerMonitor();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {
                var dbcontext = (await dbContext.GetContextAsync(tranName)) as Acc_ModelContext;
                // The lookup happens before the detail removal, so the master entity is already in
                // hand when Remove is called.
                var obj = await dbcontext.DepEnteghals.FirstOrDefaultAsync(x => x.Guid == guid, token);
                ret.AddReturnedValue(await depEnteghalDet.RemoveAsync(guid, tryCount, token, tranName));
                dbcontext.DepEnteghals.Remove(obj);
                return ret;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Returns null when no master has the Guid; otherwise it maps the master and attaches the
        /// details found under the same Guid.
        /// </summary>
        public async Task<DepEnteghalBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {

            using var monitor = new JaegerMonitor();
            var dbcontext = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;
            try
            {

                var db = await dbcontext.DepEnteghals.FirstOrDefaultAsync(x => x.Guid == guid, token);
                if (db is null) return null;

                var ret = await MapFromDatabase.MapAsync(ContextGuid, db, null, tranName, token);
                var temp = await depEnteghalDet.GetAllAsync(guid, token, tranName);
                ret.AddRangeToDetList(temp);




                return ret;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        /// <summary>
        /// Finds a master by its No rather than its Guid, so the details are then looked up by the
        /// mapped object's Guid.
        /// </summary>
        public async Task<DepEnteghalBusiness> GetAsync(int no, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var dbcontext = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;

            try
            {

                // FirstOrDefaultAsync has no ordering here, so if several rows share a No, any one
                // of them may be returned.
                var db = await dbcontext.DepEnteghals.FirstOrDefaultAsync(x => x.No == no, token);
                if (db is null) return null;

                var ret = await MapFromDatabase.MapAsync(ContextGuid, db, null, tranName, token);
                var temp = await depEnteghalDet.GetAllAsync(ret.Guid, token, tranName);
                ret.AddRangeToDetList(temp);




                return ret;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        /// <summary>
        /// Gives the next number to assign: the highest No plus one, or 1 when the table is empty.
        /// For example, stored Nos 3, 7 and 5 give 8.
        /// </summary>
        public async Task<int> SelectLastIdGAsync(CancellationToken token, string tranName)
        {
            var dbcontext = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;

            using var monitor = new JaegerMonitor();
            try
            {
                // Sorting descending and taking one row fetches only the row with the highest No,
                // and SingleOrDefaultAsync yields null on an empty table.
                var db = await dbcontext.DepEnteghals.OrderByDescending(x => x.No).Take(1).SingleOrDefaultAsync(token);
                return (db?.No ?? 0) + 1;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

   
            /// <summary>
            /// Counts the detail rows whose MasterGuid matches, not the masters; it returns 0 when
            /// the DepEnteghalDets set is null.
            /// </summary>
            public async Task<int> CountQtByMasterGuidAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var dbcontext = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;

            try
            {
                return dbcontext.DepEnteghalDets?.Count(p => p.MasterGuid == masterGuid) ?? 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        /// <summary>
        /// Builds report rows with optional filters on status and on an inclusive DateM range, and
        /// computes per-master totals from the detail rows inside the database query.
        /// </summary>
        public async Task<IEnumerable<DepEnteghalReportBusiness>> GetAllAsync(DepEnteghalFilter filter, CancellationToken token, string tranName)
        {
            var buffer = new List<DepEnteghalReportBusiness>();

            var dbcontext = await dbContext.GetContextAsync(tranName) as Acc_ModelContext;
            using var monitor = new JaegerMonitor();
            try
            {
                // Include loads the detail navigation, which the projection's Sum calls read from.
                var tmp = dbcontext.Set<DepEnteghal>().Include(p => p.DepEnteghalDets).AsQueryable();

                if (filter.Status is not null)
                    tmp = tmp.Where(p => p.Status == filter.Status.Value);

                // DateFrom and DateTo are each applied only when set, and both ends are inclusive,
                // so a row dated exactly on DateTo is kept.
                if (filter.DateFrom is not null)
                    tmp = tmp.Where(q => q.DateM >= filter.DateFrom);

                if (filter.DateTo is not null)
                    tmp = tmp.Where(q => q.DateM <= filter.DateTo);


                // A cancellation noticed before the query runs returns null; one that comes during
                // ToListAsync throws instead.
                if (token.IsCancellationRequested)
                    return null;

                // SumPrice totals Price times Quantity across the details and SumQuantity totals
                // Quantity; for example, details (10, 2) and (5, 4) give SumPrice 40 and
                // SumQuantity 6.
                var q = await tmp.Select(q => new DepEnteghalReportBusiness
                {
                    Date = q.DateM,
                    Description = q.Description,
                    DriverName = q.RanandehName,
                    Guid = q.Guid,
                    Number = q.No,
                    ReceiverName = q.GirandeName,
                    SumPrice = q.DepEnteghalDets.Sum(p => p.Price * p.Quantity),
                    SumQuantity = (double)q.DepEnteghalDets.Sum(p => p.Quantity)
                }).ToListAsync(token);

                return q;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown without being logged, unlike other failures.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        /// <summary>
        /// Second alias of GetAsync(Guid), kept alongside GetFromDatabaseAsync with the same
        /// behaviour.
        /// </summary>
        public Task<DepEnteghalBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid, token, tranName);
        }

        /// <summary>
        /// Disposes the shared ContextHolder, which the detail repository also uses, and then nulls
        /// the field, so no method that reads dbContext may run afterwards. Errors during disposal
        /// are logged, not thrown.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;

                // The flag is set before disposal starts, so a failed dispose is not retried on a
                // later call.
                _isDisposed = true;

                dbContext?.Dispose();
                dbContext = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public DepEnteghalBusiness Get(Guid guid, CancellationToken token, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Copies the same scalar fields in both directions between entity and business object.
        /// Detail lists are not mapped here; the repository attaches them separately.
        /// </summary>
        class mapper : IItemAsyncMapper<DepEnteghalBusiness, DepEnteghal>, IItemAsyncMapper<DepEnteghal, DepEnteghalBusiness>
        {
            /// <summary>
            /// A null source yields a null result. Otherwise the given destination is filled in
            /// place, or a new entity is created when none is passed.
            /// </summary>
            public Task<DepEnteghal> MapAsync(string contextGuid, DepEnteghalBusiness source, DepEnteghal destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination is null)
                        destination = new DepEnteghal();
                    // StatusId is copied and Status is not, so the filters on Status above rely on
                    // whatever keeps the two in step on the entity.
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.UserGuid = source.UserGuid;
                    destination.No = source.No;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.ModifiedM = source.ModifiedM;
                    destination.MashinNo = source.MashinNo;
                    destination.GirandeName = source.GirandeName;
                    destination.RanandehName = source.RanandehName;
                    destination.StatusId = source.StatusId;

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Reverse direction; the ContextGuid is written even into a supplied destination, so
            /// the result always reports the context it was mapped in.
            /// </summary>
            public Task<DepEnteghalBusiness> MapAsync(string contextGuid, DepEnteghal source, DepEnteghalBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor();
                try
                {

                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination is null)
                        destination = new DepEnteghalBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.UserGuid = source.UserGuid;
                    destination.No = source.No;
                    destination.Description = source.Description;
                    destination.DateM = source.DateM;
                    destination.ModifiedM = source.ModifiedM;
                    destination.MashinNo = source.MashinNo;
                    destination.GirandeName = source.GirandeName;
                    destination.RanandehName = source.RanandehName;
                    destination.StatusId = source.StatusId;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Both list overloads delegate to MapperUtilities with this instance as the item
            /// mapper; the cancellation token is not passed on.
            /// </summary>
            public Task<List<DepEnteghal>> MapListAsync(string contextGuid, IEnumerable<DepEnteghalBusiness> source, List<DepEnteghal> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<DepEnteghalBusiness>> MapListAsync(string contextGuid, IEnumerable<DepEnteghal> source, List<DepEnteghalBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
