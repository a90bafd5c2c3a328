/*
 * Reads, removes and saves TafsilNumber rows through an Acc_ModelContext obtained from the base
 * repository's context holder, and converts between TafsilNumber entities and TafsilNumberBusiness
 * objects with the nested mapper. Each public method follows the same context rule: with an empty
 * tranName the method owns the context and disposes it (and, for the list removal, saves it)
 * itself, while a non-empty tranName means the context is shared and left open for the caller's
 * transaction. The single-guid removal, the guid-and-number removal and the save methods demand a
 * tranName, so their changes are only tracked until the caller saves. Read methods turn failures
 * whose message reports a user cancel or a closed connection into OperationCanceledException;
 * other failures are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilNumberRepo
{
    class TafsilNumberPersistenceRepositoryV6 : PersistenceNoGuidRepository<TafsilNumberBusiness, TafsilNumber>, ITafsilNumberRepository
    {
        #region Properties

        /// <summary>
        /// Set once by Dispose so that later calls return at once instead of disposing the base
        /// again.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// One instance serves both mapping directions; Dispose sets it to null, after which
        /// MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public override IItemAsyncMapper<TafsilNumber, TafsilNumberBusiness> MapFromDatabase
        {
            get { return Mapper; }
        }

        public override IItemAsyncMapper<TafsilNumberBusiness, TafsilNumber> MapToDatabase
        {
            get { return Mapper; }
        }

        #endregion

        #region Constructor

        public TafsilNumberPersistenceRepositoryV6(ContextHolder context) : base(context)
        {
        }

        #endregion

        #region Methode

        #region IDisposable

        /// <summary>
        /// Any exception raised while disposing is logged and swallowed, so Dispose itself never
        /// throws.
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
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #region Get

        /// <summary>
        /// Returns every number row whose TafsilGuid equals tafsilGuid, mapped to business objects
        /// with all seven mapped fields filled; an unknown guid yields an empty list.
        /// </summary>
        public async Task<List<TafsilNumberBusiness>> GetAllAsync(Guid tafsilGuid, CancellationToken token, string tranName)
        {
            // The context is fetched before the try, so a failure here skips the catch blocks and
            // the finally.
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            try
            {
                var query = dbcontext.TafsilNumber.Where(q => q.TafsilGuid == tafsilGuid);

                var res = await query.ToListAsync(token);
                return await MapFromDatabase.MapListAsync(ContextGuid, res, null, tranName, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Provider errors with these messages are reported to callers as a cancel, not
                // logged; any other error is logged and rethrown unchanged.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Only a context created for this call is disposed; a named transaction keeps its
                // context alive for later steps.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }
        /// <summary>
        /// Matches rows by OriginalNumber; a null status applies no status filter, while true or
        /// false keeps only rows whose linked TafsilItem has that Status.
        /// </summary>
        public async Task<List<TafsilNumberBusiness>> GetInfoAsync(long number, bool? status, CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            using var monitor = new JaegerMonitor();
            try
            {
                // Include loads TafsilItem with each row so the status test and the mapped rows
                // refer to the same item.
                var query = dbcontext.TafsilNumber.Include(x=>x.TafsilItem).Where(x => x.OriginalNumber == number && (status == null || x.TafsilItem.Status == status));

                var res = await query.ToListAsync(token);
                return await MapFromDatabase.MapListAsync(ContextGuid, res, null, tranName, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }
        /// <summary>
        /// Returns each distinct non-empty Title in the table once, with no ordering applied.
        /// </summary>
        public async Task<List<string>> GetTitleListAsync(CancellationToken token,string tranName)
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            try
            {
                // Distinct runs before the filter, but since null and empty titles are removed
                // afterwards the result only holds real titles.
                var query = dbcontext.TafsilNumber.Select(q => q.Title).Distinct().Where(q=>!string.IsNullOrEmpty(q));

                var res = await query.ToListAsync(token);
                return res;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }
        /// <summary>
        /// Looks up rows by CalcedNumber rather than OriginalNumber.
        /// </summary>
        public async Task<List<TafsilNumberBusiness>> GetInfoByCalcNumberAsync(long number,  CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            using var monitor = new JaegerMonitor();
            try
            {
                // When the table has no rows at all the method returns null instead of an empty
                // list, so callers must check for null; the synchronous Any call runs before the
                // filtered query.
                if (!(dbcontext.TafsilNumber?.Any() ?? false))
                {
                    return null;
                }
                var query = dbcontext.TafsilNumber.Where(x => x.CalcedNumber == number );

                var res = await query.ToListAsync(token);
                return await MapFromDatabase.MapListAsync(ContextGuid, res, null, tranName, token);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }
        /// <summary>
        /// Builds a report row for each number joined to its TafsilItem, taking Name from the item
        /// and Title and OriginalNumber from the number row.
        /// </summary>
        public async Task<List<TafsilNumberReportBusiness>> GetAllReportAsync(CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            try
            {
                // The Where keeps only rows whose TafsilGuid equals the loaded item's Guid; both
                // Guid and TafsilGuid of the report row receive the item's Guid.
                var query = dbcontext.TafsilNumber.Include(q=>q.TafsilItem)
                    .Where(q=>q.TafsilGuid == q.TafsilItem.Guid)
                    .Select(q=>new TafsilNumberReportBusinessWituotCtor
                        {
                            Name = q.TafsilItem.Name,
                            Title = q.Title,
                            Guid = q.TafsilItem.Guid,
                            TafsilGuid = q.TafsilItem.Guid,
                            OriginalNumber = q.OriginalNumber
                        }
                        );
                 var res = await query.ToListAsync(token);
                // Each projected object is converted to TafsilNumberReportBusiness through an
                // explicit cast.
                return res.Select(p=>(EntityCache.Business.Accounting.TafsilNumberReportBusiness)p).ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }
        /// <summary>
        /// Loads the numbers of several items in one query; the Contains over the guid list is sent
        /// to the database as a set test, and an empty list gives an empty result.
        /// </summary>
        public async Task<List<TafsilNumberBusiness>> GetAllAsync(List<Guid> tafsilGuids,  CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            try
            {
                // Only ContextGuid, Title, TafsilGuid and OriginalNumber are filled by this
                // projection; CalcedNumber, Prefix, Ordinal and IsSmsActive are not set here,
                // unlike the single-guid GetAllAsync.
                var query = dbcontext.TafsilNumber.Where(q=>
                        tafsilGuids.Contains( q.TafsilGuid)).
                    Select(q => new TafsilNumberBusinessWituotCtor
                    {
                        ContextGuid = this.ContextGuid,
                        Title = q.Title,
                        TafsilGuid = q.TafsilGuid,
                        OriginalNumber = q.OriginalNumber
                    });
                var res = await query.ToListAsync(token);
                // The projected objects are turned into TafsilNumberBusiness through an explicit
                // cast, skipping the mapper.
                return res.Select(p => (EntityCache.Business.Accounting.TafsilNumberBusiness)p).ToList();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }
        #endregion

        #region Remove
        /// <summary>
        /// These overloads accept tryCount but drop it and forward to the matching overload without
        /// it.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(List<Guid> tafsilGuids, short tryCount, CancellationToken token, string tranName) => RemoveAsync(tafsilGuids, token, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid tafsilGuid, short tryCount, CancellationToken token, string tranName) => RemoveAsync(tafsilGuid, token, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid tafsilGuid, long Number, short tryCount, CancellationToken token, string tranName) => RemoveAsync(tafsilGuid, Number, token, tranName);
        /// <summary>
        /// Unlike the other removals this one also accepts an empty tranName, in which case it
        /// saves and disposes its own context.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(List<Guid> tafsilGuids, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            Acc_ModelContext dbcontext = null;
            try
            {
                // When no transaction name is given the context belongs to this call; it is saved
                // and disposed here, like the read methods.
                dbcontext = (Acc_ModelContext) await dbContext.GetContextAsync(tranName, 60000);
                List<TafsilNumberBusiness> retBus = new List<TafsilNumberBusiness>();
                // Every number of each guid is collected, as RemoveAsync(Guid) removes them all.
                foreach (var item in tafsilGuids)
                {
                    // Each guid issues its own query; for example three guids cost three round
                    // trips before anything is removed.
                    foreach (var res in await dbcontext.TafsilNumber.Where(w => w.TafsilGuid == item).ToListAsync(token))
                    {
                        var r = await MapFromDatabase.MapAsync(ContextGuid, res, null, tranName, token);
                        retBus.Add(r);
                    }
                }

                // With no matching rows the removal and the mapping are skipped, but a call
                // without a transaction still calls SaveChangesAsync.
                if (retBus.Count > 0)
                {
                    var tafsilNumbers = dbcontext.TafsilNumber;
                    if (tafsilNumbers!=null)
                    {
                        // The loaded rows go through both mappers, so RemoveRange receives newly
                        // built TafsilNumber instances carrying the copied field values.
                        var destType = await MapToDatabase.MapListAsync(ContextGuid,
                            retBus, null, "", token);
                        // With a transaction name the removal is only marked on the context, so the
                        // change takes effect when the caller's transaction saves.
                        tafsilNumbers.RemoveRange(destType);
                    }
                }

                // Saving happens inside the try, so a failed save is logged and returned in ret
                // rather than thrown.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.SaveChangesAsync(token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            finally
            {
                // The null check covers a failure in GetContextAsync, which here runs inside the
                // try and leaves dbcontext unset.
                if (string.IsNullOrEmpty(tranName) && dbcontext != null)
                    await dbcontext.DisposeAsync();
            }

            return ret;
        }

        /// <summary>
        /// Marks every number of one item for deletion on the transaction's context; nothing is
        /// saved here.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid tafsilGuid, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            // This check runs before the try, so a missing transaction name reaches the caller as
            // an exception instead of inside ret.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            try
            {
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
                var res = await dbcontext.TafsilNumber.Where(w => w.TafsilGuid == tafsilGuid).ToListAsync(token);
                // An item with no numbers leaves the context untouched and returns an empty
                // result.
                if (res.Count > 0)
                {
                    dbcontext.TafsilNumber.RemoveRange(res);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        /// <summary>
        /// Marks for deletion only the first row matching both the item guid and OriginalNumber;
        /// any other rows with the same pair are left.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid tafsilGuid,long Number, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            try
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
                var res = await context.TafsilNumber.FirstOrDefaultAsync(w => w.TafsilGuid == tafsilGuid && w.OriginalNumber == Number, token);
                // A missing row is not an error: the empty result is returned at once.
                if (res == null)
                {
                    return ret;
                }

                context.TafsilNumber.Remove(res);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        #endregion

        #region SaveItem
        /// <summary>
        /// Saves items one after another on the transaction's context, stopping at the first result
        /// that carries an error.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TafsilNumberBusiness> items,  CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            var res = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var item in items)
                {
                    // An item without a positive Ordinal gets one more than the largest Ordinal in
                    // the batch; for example ordinals 0, 3 and 5 give the first item 6, and a
                    // batch with all zeros gives the first item 1.
                    if (item.Ordinal <= 0)
                    {
                        // Max is recalculated over the whole sequence for each such item, so items
                        // is enumerated again on each pass and an earlier fix-up raises later
                        // ones.
                        item.Ordinal = (short)((items?.Max(p => p.Ordinal)??-1)+1);
                    }
                    // Each SaveAsync result is merged into res, so HasError reflects every item
                    // saved so far.
                    res.AddReturnedValue(await SaveAsync(item, token, tranName)
                        .ConfigureAwait(false));

                    if (res.HasError)
                    {
                        return res;
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Maps the business object to a new entity and inserts or updates it on the transaction's
        /// context, keyed by TafsilGuid and OriginalNumber; saving is left to the caller.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(TafsilNumberBusiness item, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            try
            {
                // This local shadows the dbContext field, which is reached through this.dbContext
                // on the same line.
                var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);
                var dest = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                // The result of AddOrUpdateAsync is merged into ret before ret is returned.
                ret.AddReturnedValue(await dbContext.AddOrUpdateAsync(dest
                    , item.TafsilGuid , item.OriginalNumber).ConfigureAwait(false));
                return ret;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
                throw;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Copies the same seven fields in both directions: TafsilGuid, OriginalNumber,
        /// CalcedNumber, Prefix, Title, Ordinal and IsSmsActive.
        /// </summary>
        private class mapper : IItemAsyncMapper<TafsilNumberBusiness, TafsilNumber>,
            IItemAsyncMapper<TafsilNumber, TafsilNumberBusiness>
        {
            /// <summary>
            /// A null source yields a null result whatever destination was passed; otherwise a
            /// given destination is overwritten in place and a null one is created.
            /// </summary>
            public Task<TafsilNumber> MapAsync(string contextGuid, TafsilNumberBusiness source,
                TafsilNumber destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null) destination = new TafsilNumber();
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.OriginalNumber = source.OriginalNumber;
                    destination.CalcedNumber = source.CalcedNumber;
                    destination.Prefix = source.Prefix;
                    destination.Title = source.Title;
                    destination.Ordinal = source.Ordinal;
                    destination.IsSmsActive = source.IsSmsActive;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Same message checks as the repository methods, so a cancel inside mapping
                    // surfaces as OperationCanceledException.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// The business object is built with contextGuid and has ContextGuid set again, so a
            /// supplied destination also takes the caller's context.
            /// </summary>
            public Task<TafsilNumberBusiness> MapAsync(string contextGuid, TafsilNumber source,
                TafsilNumberBusiness destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null) destination = new TafsilNumberBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;

                    destination.TafsilGuid = source.TafsilGuid;
                    destination.OriginalNumber = source.OriginalNumber;
                    destination.CalcedNumber = source.CalcedNumber;
                    destination.Prefix = source.Prefix;
                    destination.Title = source.Title;
                    destination.Ordinal = source.Ordinal;
                    destination.IsSmsActive = source.IsSmsActive;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// List mapping is handed to MapperUtilities with this mapper as the item mapper; the
            /// token parameter is not passed along.
            /// </summary>
            public Task<List<TafsilNumber>> MapListAsync(string contextGuid, IEnumerable<TafsilNumberBusiness> source,
                List<TafsilNumber> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<TafsilNumberBusiness>> MapListAsync(string contextGuid, IEnumerable<TafsilNumber> source,
                List<TafsilNumberBusiness> destination = null, string tranName = "", CancellationToken token = new CancellationToken())
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
