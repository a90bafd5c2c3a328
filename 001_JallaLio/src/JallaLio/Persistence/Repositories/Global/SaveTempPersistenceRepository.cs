/*
 * Stores and reads temporary saved records (SaveTemp rows) in the Global model context for a
 * document key made of AsGuid and AsType. A private nested mapper copies fields between the entity
 * and the business object in both directions. Reads return one view model per document key and
 * then set Status to false on every stored row. Removals delete the rows of one document key, or
 * every row older than fifteen days. Each method gets a context by transaction name; when the name
 * is empty the method owns the context and saves and disposes it itself, otherwise the caller's
 * transaction keeps it open.
 */
using JallaLio.Entities.Global;
using JallaLio.Model;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Global
{
    /// <summary>
    /// Represents SaveTemp <see cref="SaveTempBusiness" /> Repository.
    /// </summary>
    internal class SaveTempPersistenceRepository : PersistenceRepository<SaveTempBusiness, SaveTemp>, ISaveTempRepository
    {
        #region Variables

        /// <summary>
        /// Guards Dispose so that a second call returns early, without clearing Mapper again or
        /// calling the base dispose twice.
        /// </summary>
        private bool _isDisposed = false;
        #endregion

        #region Properties

        /// <inheritdoc />
        public override IItemAsyncMapper<SaveTemp, SaveTempBusiness> MapFromDatabase => Mapper;

        /// <inheritdoc />
        public override IItemAsyncMapper<SaveTempBusiness, SaveTemp> MapToDatabase => Mapper;

        /// <inheritdoc />
        public override bool HasStatus => true;

        /// <inheritdoc />
        public override bool HasModified => true;
        /// <summary>
        /// One mapper instance serves both MapFromDatabase and MapToDatabase, so after Dispose sets
        /// it to null both properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #endregion

        #region Constructors and destructor

        /// <inheritdoc />
        public SaveTempPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <inheritdoc />
        public override void Dispose()
        {
            // Any exception raised while disposing is logged and swallowed, so Dispose itself does
            // not throw.
            try
            {
                if (_isDisposed)
                    return;
                // The flag is set before the base dispose runs, so if that call throws, a repeated
                // Dispose still returns early.
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Gets records of type <see cref="SaveTempBusiness" /> grouped by document from database asynchronously
        /// and sets the status of all records to false.
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="token">
        /// A <see cref="CancellationToken" />  to observe while waiting for the task to complete.
        /// </param>
        /// <param name="tranName"></param>
        /// <returns>
        /// An asynchronous result that yields one <see cref="SaveTempViewModel" /> per document, or null if there is none.
        /// </returns>
        /// <seealso cref="SaveTempBusiness" />
        /// <seealso cref="SaveTempViewModel" />
        /// <seealso cref="SaveTempFilter" />
        public async Task<IEnumerable<SaveTempViewModel>> GetAllAsync(SaveTempFilter filter, CancellationToken token, string tranName)
        {
            // The context is fetched before the try block, so a failure here reaches the caller
            // without being logged and with nothing to dispose.
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            try
            {
                // The cast throws if the context is not a Global_ModelContext; that exception is
                // logged and rethrown by the catch below.
                var mainContext = (Global_ModelContext)context;
                {
                    IQueryable<SaveTemp> ds = mainContext.SaveTemp;
                    // An empty table returns null rather than an empty sequence, and the status
                    // update further down is skipped.
                    if (ds == null || !ds.Any())
                        return null;

                    #region Filter

                    // A null filter returns every row. Each bound is added only when set, and both
                    // ends of each range are inclusive.
                    if (filter != null)
                    {
                        if (filter.DateFrom != null)
                            ds = ds?.Where(q => q.DateM >= filter.DateFrom);
                        if (filter.DateTo != null)
                            ds = ds?.Where(q => q.DateM <= filter.DateTo);
                        // Id2 bounds count only when greater than zero, so a bound of 0 or below
                        // means no bound on that side.
                        if (filter.Id2From > 0)
                            ds = ds?.Where(q => q.Id2 >= filter.Id2From);
                        if (filter.Id2To > 0)
                            ds = ds?.Where(q => q.Id2 <= filter.Id2To);
                        if (filter.Status != null)
                            ds = ds?.Where(q => q.Status == filter.Status);
                    }

                    #endregion

                    // When the filters leave no rows, the method returns null and does not run the
                    // status update.
                    if (ds == null || !ds.Any())
                        return null;

                    // ToList loads all filtered rows, and grouping then runs in memory; for
                    // example, rows keyed (A, X), (A, X) and (B, X) form two groups.
                    var aList = ds.ToList().GroupBy(q => new { q.AsGuid, q.AsType });
                    if (aList == null || !aList.Any())
                        return null;
                    // Each view model takes its key from the group and its other fields from the
                    // group's first row. No ordering is applied, so that row is whichever the
                    // query returned first.
                    var list = aList.Select(q =>
                                    new SaveTempViewModel()
                                    {
                                        AsGuid = q.Key.AsGuid,
                                        AsType = q.Key.AsType,
                                        DateM = q.FirstOrDefault().DateM,
                                        Description = q.FirstOrDefault().Description,
                                        Guid = q.FirstOrDefault().Guid,
                                        Id2 = q.FirstOrDefault().Id2,
                                        Status = q.FirstOrDefault().Status
                                    })?.ToList();
                    // The raw update sets Status to false on every row in Global_SaveTemp, not
                    // only on the filtered rows. It runs straight against the database outside
                    // change tracking, and it runs after the list is built, so the returned models
                    // keep the status values read before the update.
                    await mainContext.Database.ExecuteSqlRawAsync("Update Global_SaveTemp Set Status = {0}", new List<object>() { false }, token).ConfigureAwait(false);
                    return (list == null || !list.Any()) ? null : list;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Some provider errors are recognised only by their message text and are rethrown
                // as OperationCanceledException, so callers see them as a cancellation; any other
                // exception is logged and rethrown unchanged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Only a context fetched without a transaction name is disposed here; with a name,
                // the context stays open for the caller's transaction.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync("GetAllAsync").ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Deletes all rows of one document key. Errors are reported through the returned
        /// ReturnedSaveFuncInfo instead of being thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // Fetching the context and the cast below both sit outside the try block, so their
            // exceptions reach the caller instead of being recorded in the result.
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var mainContext = (Global_ModelContext)context;
            try
            {
                var ds = mainContext.SaveTemp.Where(q => q.AsGuid == asGuid && q.AsType == asType);
                // When no row matches, an empty result is returned, and the finally block still
                // disposes an owned context.
                if (ds == null || !ds.Any())
                    return res;
                // RemoveRange only marks the matched rows as deleted in the context. A context
                // owned by this call is saved here; otherwise nothing is written until the caller
                // saves the context.
                mainContext.SaveTemp.RemoveRange(ds);
                if (string.IsNullOrEmpty(tranName))
                    await mainContext.SaveChangesAsync(token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // The catch takes every exception, cancellation included, so the caller has to
                // inspect the returned result to detect a failure.
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync("RemoveRangeAsync").ConfigureAwait(false);
            }
            return res;
        }
        /// <summary>
        /// Deletes every row whose DateM is more than fifteen days old, with the same ownership and
        /// error-reporting rules as RemoveRangeAsync.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeByDateAsync(CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var mainContext = (Global_ModelContext)context;
            try
            {
                // The cutoff uses the local clock and a strict comparison; a run at noon removes
                // rows dated before noon fifteen days earlier, and keeps a row stamped exactly at
                // the cutoff.
                var ds = mainContext.SaveTemp.Where(q => q.DateM < DateTime.Now.AddDays(-15));
                if (ds == null || !ds.Any())
                    return res;
                // Rows are only marked as deleted here. A context owned by this call is saved
                // here; otherwise the caller must save the context for the removal to take effect.
                mainContext.SaveTemp.RemoveRange(ds);
                if (string.IsNullOrEmpty(tranName))
                    await mainContext.SaveChangesAsync(token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // The failure is recorded in the result, not thrown, so the caller must check the
                // result to know whether old rows were removed.
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync("RemoveRangeByDateAsync").ConfigureAwait(false);
            }
            return res;
        }

        #endregion

        #region Mapping

        /// <summary>
        /// Implements both mapping directions in one class and copies the same set of fields each
        /// way, so a field added to one direction has to be added to the other as well.
        /// </summary>
        private class mapper : IItemAsyncMapper<SaveTemp, SaveTempBusiness>, IItemAsyncMapper<SaveTempBusiness, SaveTemp>
        {
            /// <inheritdoc />
            public Task<SaveTemp> MapAsync(string contextGuid, SaveTempBusiness source, SaveTemp destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {

                    // A null source yields a completed task holding null, and any destination
                    // passed in is dropped.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination is updated in place and returned; otherwise a new
                    // entity is created.
                    destination ??= new SaveTemp();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.Status = source.Status;

                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.Id2 = source.Id2;

                    destination.Description = source.Description;
                    destination.SerialedData = source.SerialedData;
                    destination.DateM = source.DateM;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Converts the same message-matched errors to OperationCanceledException as
                    // the repository methods do, so mapping failures follow the same cancellation
                    // handling.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <inheritdoc />
            public Task<SaveTempBusiness> MapAsync(string contextGuid, SaveTemp source,
                SaveTempBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A new business object is created with the context guid it belongs to; a
                    // supplied one keeps its own.
                    destination ??= new SaveTempBusiness(contextGuid);
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.Status = source.Status;

                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.Id2 = source.Id2;

                    destination.Description = source.Description;
                    destination.SerialedData = source.SerialedData;
                    destination.DateM = source.DateM;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <inheritdoc />
            public Task<List<SaveTempBusiness>> MapListAsync(string contextGuid,
                IEnumerable<SaveTemp> source, List<SaveTempBusiness> destination = null, string tranName = "",
                CancellationToken token = default)
            {
                // The list mapping is delegated to MapperUtilities, which receives this mapper for
                // the per-item mapping.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            /// <inheritdoc />
            public Task<List<SaveTemp>> MapListAsync(string contextGuid,
                IEnumerable<SaveTempBusiness> source, List<SaveTemp> destination = null, string tranName = "",
                CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

        #endregion
    }
}
