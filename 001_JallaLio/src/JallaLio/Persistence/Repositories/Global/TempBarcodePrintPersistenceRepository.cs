/*
 * Stores TempBarcodePrint rows through a database context looked up by transaction name, and
 * converts them to and from TempBarcodePrintBusiness objects. Writes happen only in batches.
 * SaveRangeAsync maps the business items through the nested mapper and adds them to the context
 * for tranName. RemoveRangeAsync marks every row sharing one MasterGuid for deletion. Both methods
 * require a non-empty tranName, and neither calls a save method, so committing is left to whoever
 * owns that context. One mapper instance serves both directions and is released on Dispose.
 */
using JallaLio.Entities.Global;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Global;
using EntityCache.Core;
using EntityCache.Core.Repository.Global;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

namespace JallaLio.Persistence.Repositories.Global
{
    /// <summary>
    /// Members used here but not declared, such as dbContext and ContextGuid, are inherited through
    /// PersistenceRepository.
    /// </summary>
    internal class TempBarcodePrintPersistenceRepository : PersistenceRepository<TempBarcodePrintBusiness, TempBarcodePrint>, ITempBarcodePrintRepository
    {
        #region Fields & Properties
        /// <summary>
        /// Both mapping directions return the same mapper object, because it implements both
        /// IItemAsyncMapper interfaces; after Dispose sets it to null, both properties return null.
        /// </summary>
        public override IItemAsyncMapper<TempBarcodePrint, TempBarcodePrintBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<TempBarcodePrintBusiness, TempBarcodePrint> MapToDatabase => Mapper;

        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// These declare that the entity carries Status and Modified values; the mapper copies both
        /// fields in each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; } = false;
        #endregion Fields & Properties

        #region Constructor & Destructor
        public TempBarcodePrintPersistenceRepository(ContextHolder db)
            : base(db)
        {
        }

        /// <summary>
        /// The IsDisposed flag makes a second call return at once. An exception from base disposal
        /// is logged rather than thrown to the caller.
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
        #endregion Constructor & Destructor

        #region Methods

        /// <summary>
        /// Single-item saves are rejected outright; callers must pass a collection to
        /// SaveRangeAsync.
        /// </summary>
        public override System.Threading.Tasks.Task<ReturnedSaveFuncInfo> SaveAsync(TempBarcodePrintBusiness item, System.Threading.CancellationToken token, string tranName)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Maps the whole batch in one call and queues the rows for insertion with AddRangeAsync.
        /// Nothing in this method calls a save, so the rows are only queued on the tranName
        /// context.
        /// </summary>
        public async override System.Threading.Tasks.Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TempBarcodePrintBusiness> items, System.Threading.CancellationToken token, string tranName)
        {
            using (var resultMonitor = new JaegerMonitor(nameof(SaveRangeAsync)))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                // This check sits before the try, so a missing transaction name surfaces as
                // ArgumentNullException instead of reaching the logging catch.
                if (string.IsNullOrEmpty(tranName))
                    throw new ArgumentNullException(nameof(tranName));

                try
                {
                    // The cast assumes the context registered for tranName is an Acc_ModelContext;
                    // any other type raises InvalidCastException, which the general catch logs and
                    // rethrows.
                    Acc_ModelContext db = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName).ConfigureAwait(false));
                    // ContextGuid is the repository's inherited value, and null is passed as the
                    // destination list.
                    List<TempBarcodePrint> temps = await MapToDatabase.MapListAsync(ContextGuid, items, null, tranName, token).ConfigureAwait(false);

                    await db.AddRangeAsync(temps, token).ConfigureAwait(false);

                }
                catch (OperationCanceledException)
                {
                    // Cancellation passes straight through without being logged.
                    throw;
                }
                catch (Exception ex)
                {
                    // Other failures are logged, attached to ret and then rethrown, so the caller
                    // receives the original exception.
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                    throw;
                }
                return ret;
            }
        }

        /// <summary>
        /// Loads every row whose MasterGuid matches and marks those rows for deletion on the
        /// tranName context, without committing. Unlike SaveRangeAsync, failures are not rethrown:
        /// they are logged and carried back in the returned ReturnedSaveFuncInfo, so callers must
        /// inspect the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            using (var resultMonitor = new JaegerMonitor(nameof(RemoveRangeAsync)))
            {
                ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
                if (string.IsNullOrEmpty(tranName))
                    throw new ArgumentNullException(nameof(tranName));
                try
                {
                    var conn = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName).ConfigureAwait(false));
                    // ToList runs the query synchronously and loads all matching rows into memory
                    // before removal. A masterGuid with no rows gives an empty list, and
                    // RemoveRange is skipped.
                    var items = conn.TempBarcodePrint.Where(q => q.MasterGuid == masterGuid).ToList();
                    if (items != null && items.Any())
                    {
                        conn.RemoveRange(items);
                    }
                }
                catch (Exception ex)
                {
                    // This catch takes every exception, OperationCanceledException included, so a
                    // cancelled removal is reported through res rather than thrown.
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }

                return res;
            }
        }

        /// <summary>
        /// A single nested class implements both mapping directions, so the repository can expose
        /// one instance for MapFromDatabase and MapToDatabase.
        /// </summary>
        private class mapper : IItemAsyncMapper<TempBarcodePrintBusiness, TempBarcodePrint>, IItemAsyncMapper<TempBarcodePrint, TempBarcodePrintBusiness>
        {
            public Task<TempBarcodePrint> MapAsync(string contextGuid, TempBarcodePrintBusiness source, TempBarcodePrint destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    // A null source maps to a null result even when a destination object was
                    // supplied; that object is left untouched.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // Passing an existing entity updates its fields in place; otherwise a fresh
                    // one is created.
                    if (destination == null)
                    {
                        destination = new TempBarcodePrint();
                    }

                    // نگاشت مستقیم پراپرتی‌ها
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.ProductGuid = source.ProductGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.DetailGuid = source.DetailGuid;
                    // Barcode, GuarantyCode and both descriptions are coalesced to empty on the
                    // way to the database, so a null Barcode becomes "". TempDescription is copied
                    // as is and can stay null.
                    destination.Barcode = source.Barcode ?? "";
                    destination.GuarantyCode = source.GuarantyCode ?? "";
                    destination.AsType = source.AsType;
                    destination.MasterDescription = source.MasterDescription ?? "";
                    destination.DetailDescription = source.DetailDescription ?? "";
                    destination.MasterDate = source.MasterDate;
                    destination.GuarantyStartDate = source.GuarantyStartDate;
                    destination.GuarantyEndDate = source.GuarantyEndDate;
                    destination.MasterGuid = source.MasterGuid;
                    destination.TempDescription = source.TempDescription;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // An exception whose message contains either text is replaced by a plain
                    // OperationCanceledException, so callers handle it as cancellation. The
                    // original exception is not logged in that case.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<TempBarcodePrintBusiness> MapAsync(string contextGuid, TempBarcodePrint source, TempBarcodePrintBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        // A new business object receives contextGuid through its constructor. The
                        // assignment below sets it again, so a reused destination also picks up
                        // the caller's context.
                        destination = new TempBarcodePrintBusiness(contextGuid);
                    }
                    // نگاشت مستقیم پراپرتی‌ها
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.ProductGuid = source.ProductGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.DetailGuid = source.DetailGuid;
                    // Strings come back without coalescing. A business item saved with a null
                    // Barcode therefore returns "" rather than null after a round trip.
                    destination.Barcode = source.Barcode;
                    destination.GuarantyCode = source.GuarantyCode;
                    destination.AsType = source.AsType;
                    destination.MasterDescription = source.MasterDescription;
                    destination.DetailDescription = source.DetailDescription;
                    destination.MasterDate = source.MasterDate;
                    destination.GuarantyStartDate = source.GuarantyStartDate;
                    destination.GuarantyEndDate = source.GuarantyEndDate;
                    destination.MasterGuid = source.MasterGuid;
                    destination.TempDescription = source.TempDescription;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<List<TempBarcodePrint>> MapListAsync(string contextGuid, IEnumerable<TempBarcodePrintBusiness> source,
                List<TempBarcodePrint> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                // List mapping is delegated to MapperUtilities, with this mapper passed as the
                // per-item converter.
                return MapperUtilities.MapListAsync<TempBarcodePrintBusiness, TempBarcodePrint>(source, contextGuid, this, destination, tranName);
            }

            public Task<List<TempBarcodePrintBusiness>> MapListAsync(string contextGuid, IEnumerable<TempBarcodePrint> source,
                List<TempBarcodePrintBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                // The explicit type arguments fix the direction, since this mapper implements both
                // interfaces.
                return MapperUtilities.MapListAsync<TempBarcodePrint, TempBarcodePrintBusiness>(source, contextGuid, this, destination, tranName);
            }
        }
        #endregion Methods
    }
}
