/*
 * Reads, deletes and numbers tax order log rows through an Entity Framework context taken from the
 * shared context holder by transaction name, and converts them between database entities, business
 * objects and report objects. Each method asks the holder for a context; when no transaction name
 * is given, the read methods dispose that context in their finally block, otherwise it stays open
 * for the caller's transaction. A single nested mapper instance supplies all three conversion
 * directions through MapFromDatabase, MapToDatabase and MapToReport. Exceptions are logged, and
 * those whose message matches a cancellation or closed-connection text are rethrown as
 * OperationCanceledException.
 */
using JallaLio;
using JallaLio.Entities;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.OrderDepot;
using EntityCache.Core.Repository.Accounting.Order;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.OrderClass;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Order
{
    internal partial class TaxOrderLogPersistenceRepository : PersistenceSyncRepository<TaxOrderLogBusiness, TaxOrderLog>, ITaxOrderLogRepository
    {

        /// <summary>
        /// One mapper object serves every mapping direction below; Dispose sets it to null, so
        /// after disposal the three mapping properties return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<TaxOrderLog, TaxOrderLogBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<TaxOrderLogBusiness, TaxOrderLog> MapToDatabase => Mapper;
        public IItemAsyncMapper<TaxOrderLog, TaxOrderLogReportBusiness> MapToReport => Mapper;
        public override bool HasStatus => false;
        public override bool HasModified => false;
        /// <summary>
        /// Set by Dispose before the base disposal runs, so a second call to Dispose returns at
        /// once.
        /// </summary>
        public bool IsDisposed { get; private set; }

        public TaxOrderLogPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        /// <summary>
        /// Any exception thrown during disposal, including one from base.Dispose, is logged and
        /// swallowed rather than passed to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Builds one query from the filter's non-empty fields, combined with AND, then maps and
        /// sorts the rows. A null filter returns every row, and a filter with OrderGuid set and
        /// TaxOrderId empty applies only the OrderGuid condition. Null is returned only when the
        /// table itself is empty; a filter that matches nothing yields an empty sequence instead.
        /// </summary>
        public async Task<IEnumerable<TaxOrderLogBusiness>> GetAllAsync(TaxOrderLogFilter filter, CancellationToken token, string tranName)
        {
            // With an empty tranName the context is disposed in finally; a named transaction keeps
            // its context open for later calls in the same transaction.
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext dbcontext = ((Acc_ModelContext)context);
            try
            {
                IQueryable<TaxOrderLog> queryable = dbcontext.TaxOrderLog;
                // Any() runs as its own query over the whole table, before any filter is added.
                if (queryable == null || !queryable.Any())
                    return null;

                if (filter != null)
                {
                    // Guid.Empty is handled like null, so an empty Guid adds no condition.
                    if (filter?.OrderGuid != null && filter?.OrderGuid != Guid.Empty)
                        queryable = queryable?.Where(q => q.OrderGuid == filter.OrderGuid.Value);
                    if (!string.IsNullOrEmpty(filter?.TaxOrderId))
                        queryable = queryable?.Where(q => q.TaxOrderId == filter.TaxOrderId);
                    if (!string.IsNullOrEmpty(filter?.TaxRefrencedNumber))
                        queryable = queryable?.Where(q => q.TaxRefrenceNumber == filter.TaxRefrencedNumber);
                }

                // The composed query is executed here while it is enumerated for mapping, not
                // earlier.
                var res = await MapFromDatabase.MapListAsync(ContextGuid, queryable, null, tranName, token).ConfigureAwait(false);
                // Sorting by InsertDate is ascending and runs in memory on the mapped business
                // objects; a null mapping result returns null.
                return res?.OrderBy(q => q.InsertDate);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // A message matching one of these two texts becomes a new
                // OperationCanceledException, so callers handle it as a cancellation. The new
                // exception carries no inner exception and is not logged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Only the context opened for a call without a transaction is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Returns report rows for one order, sorted by InsertDate. Unlike GetAllAsync, the
        /// emptiness check runs after filtering by order, so an order with no log rows yields null.
        /// </summary>
        public async Task<IEnumerable<TaxOrderLogReportBusiness>> GetAllReportAsync(Guid orderGuid, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext dbcontext = ((Acc_ModelContext)context);
            try
            {
                // Include loads OrderItem because the report mapper reads its totals, date and
                // customer fields. If OrderItem were not loaded, those reads would throw a
                // NullReferenceException, which is logged and rethrown.
                var queryable = await dbcontext.TaxOrderLog.Include(q => q.OrderItem).Where(q => q.OrderGuid == orderGuid).ToListAsync(token).ConfigureAwait(false);
                if (queryable == null || !queryable.Any())
                    return null;
                var res = await MapToReport.MapListAsync(ContextGuid, queryable, null, tranName, token).ConfigureAwait(false);
                return res?.OrderBy(q => q.InsertDate);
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
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Marks the matching rows as deleted on the transaction's context. SaveChanges is not
        /// called and the context is not disposed, so the deletions take effect only when that
        /// context is saved. Guids with no matching row are ignored, and if none match, an empty
        /// result is returned.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangAsync(List<Guid> lstGuid, CancellationToken token, string tranName)
        {
            // A transaction name is required, because the deletions must stay on a context that
            // the transaction owns. The check throws before any query runs.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");

            var res = new ReturnedSaveFuncInfo();
            // The using block disposes the monitor on every exit, including the early return.
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    Acc_ModelContext dbcontext = ((Acc_ModelContext)context);
                    // A tracking query, so the loaded entities are attached to the context and
                    // their state can be changed.
                    var queryable = await dbcontext.TaxOrderLog.Where(q => lstGuid.Contains(q.Guid)).ToListAsync(token).ConfigureAwait(false);
                    if (queryable == null || !queryable.Any())
                        return res;
                    foreach (var item in queryable)
                    {
                        // Each loaded entity is marked Deleted here, and RemoveRange below marks
                        // the same entities again.
                        dbcontext.Entry(item).State = EntityState.Deleted;
                    }
                    dbcontext.TaxOrderLog.RemoveRange(queryable);
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    // The exception is stored in the result instead of being thrown, so callers
                    // must inspect res to detect failure.
                    res.AddReturnedValue(ex);
                }
                return res;
            }
        }
        /// <summary>
        /// Returns the highest Ordinal among the order's log rows plus one. For example, existing
        /// ordinals 1, 2 and 5 give 6, and an order with no rows gives 1. The value is only read,
        /// not reserved, so two callers that ask before either saves receive the same number.
        /// </summary>
        public async Task<short> GetNextOrdinalAsync(Guid orderGuid, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext dbcontext = ((Acc_ModelContext)context);
            using (var monitor = new JaegerMonitor())
            {
                try
                {
                    // Descending order with Take(1) leaves at most one row, so
                    // SingleOrDefaultAsync cannot fail on several rows with the same order.
                    var result = await dbcontext.TaxOrderLog.Where(q => q.OrderGuid == orderGuid).OrderByDescending(x => x.Ordinal).Take(1).SingleOrDefaultAsync(token).ConfigureAwait(false);
                    return (short)((result?.Ordinal ?? 0) + 1);
                }
                catch (ThreadAbortException)
                {
                    // Thread aborts pass through unchanged and are not logged.
                    throw;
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
                finally
                {
                    // The context is disposed only when no transaction name was given, after the
                    // query has completed.
                    if (string.IsNullOrEmpty(tranName))
                        await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }


        /// <summary>
        /// Copies fields one to one between the database entity, the business object and the report
        /// object. Each MapAsync fills the destination it is given or creates a new one, and
        /// returns a completed task because no work is asynchronous.
        /// </summary>
        private class mapper : IItemAsyncMapper<TaxOrderLogBusiness, TaxOrderLog>, IItemAsyncMapper<TaxOrderLog, TaxOrderLogBusiness>, PacketParser.Mapping.IItemAsyncMapper<TaxOrderLog, EntityCache.Business.OrderDepot.TaxOrderLogReportBusiness>

        {
            public System.Threading.Tasks.Task<TaxOrderLog> MapAsync(string contextGuid, TaxOrderLogBusiness source, TaxOrderLog destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source always maps to null, even when a destination object was passed
                    // in.
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // A destination passed by the caller is overwritten in place, which lets an
                    // already tracked entity be updated instead of replaced.
                    if (destination == null)
                    {
                        destination = new TaxOrderLog();
                    }

                    // Guid is copied as well, so the entity keeps the business object's key.
                    destination.Guid = source.Guid;
                    destination.OrderGuid = source.OrderGuid;
                    destination.TaxSendDate = source.TaxSendDate;
                    destination.TaxRefrenceNumber = source.TaxRefrenceNumber;
                    destination.TaxResultErrorCode = source.TaxResultErrorCode;
                    destination.TaxResultMessage = source.TaxResultMessage;
                    destination.TaxUid = source.TaxUid;
                    destination.TaxOrderId = source.TaxOrderId;
                    destination.InsertDate = source.InsertDate;
                    destination.IsSystem = source.IsSystem;
                    destination.OldState = source.OldState;
                    destination.NewState = source.NewState;
                    destination.Subject = source.Subject;
                    destination.TaxDeliveryDate = source.TaxDeliveryDate;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.Ordinal = source.Ordinal;
                    destination.BaseTaxOrderId = source.BaseTaxOrderId;
                    // Fields not assigned here keep the values they already had on a reused
                    // destination, or their defaults on a new one.
                    destination.InvoiceSeries = source.InvoiceSeries;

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
            public System.Threading.Tasks.Task<TaxOrderLogBusiness> MapAsync(string contextGuid, TaxOrderLog source, TaxOrderLogBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        // A new business object is created for the given context, and the line
                        // below sets ContextGuid again so that a reused destination also moves to
                        // the current context.
                        destination = new TaxOrderLogBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.OrderGuid = source.OrderGuid;
                    destination.TaxSendDate = source.TaxSendDate;
                    destination.TaxRefrenceNumber = source.TaxRefrenceNumber;
                    destination.TaxResultErrorCode = source.TaxResultErrorCode;
                    destination.TaxResultMessage = source.TaxResultMessage;
                    destination.TaxUid = source.TaxUid;
                    destination.TaxOrderId = source.TaxOrderId;
                    destination.InsertDate = source.InsertDate;
                    destination.IsSystem = source.IsSystem;
                    destination.OldState = source.OldState;
                    destination.NewState = source.NewState;
                    destination.Subject = source.Subject;
                    destination.TaxDeliveryDate = source.TaxDeliveryDate;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.Ordinal = source.Ordinal;
                    destination.BaseTaxOrderId = source.BaseTaxOrderId;
                    destination.InvoiceSeries = source.InvoiceSeries;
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
            /// <summary>
            /// Builds a flattened report row from the log and its order. Unlike the business
            /// mapping, it leaves out IsSystem, the delivery fields, ServerStatus, HostRefrenced,
            /// TaxUid's neighbours aside, and InvoiceSeries are not copied, so report rows carry
            /// only the tax, state and order summary fields.
            /// </summary>
            public System.Threading.Tasks.Task<TaxOrderLogReportBusiness> MapAsync(string contextGuid, TaxOrderLog source, TaxOrderLogReportBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new TaxOrderLogReportBusiness();
                    }
                    destination.Guid = source.Guid;
                    destination.OrderGuid = source.OrderGuid;
                    destination.TaxSendDate = source.TaxSendDate;
                    destination.TaxRefrenceNumber = source.TaxRefrenceNumber;
                    destination.TaxDeliveryDate = source.TaxDeliveryDate;
                    destination.TaxResultErrorCode = source.TaxResultErrorCode;
                    destination.TaxResultMessage = source.TaxResultMessage;
                    destination.TaxUid = source.TaxUid;
                    destination.TaxOrderId = source.TaxOrderId;
                    destination.InsertDate = source.InsertDate;
                    destination.OldState = source.OldState;
                    destination.NewState = source.NewState;
                    destination.Subject = source.Subject;
                    // From here on the values come from the related OrderItem, which must be
                    // loaded with the log row or these reads throw.
                    destination.TotalSum = source.OrderItem.TotalSum;
                    destination.Discount = source.OrderItem.Discount;
                    destination.Tax = source.OrderItem.Tax;
                    destination.OrderDate = source.OrderItem.Date;
                    // The customer's full name from the order fills TafsilName, beside the order's
                    // TafsilGuid.
                    destination.TafsilName = source.OrderItem.CustomerFullName;
                    destination.TafsilGuid = source.OrderItem.TafsilGuid;
                    destination.Id2 = source.OrderItem.Id2;
                    destination.BaseTaxOrderId = source.BaseTaxOrderId;
                    destination.Ordinal = source.Ordinal;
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
            /// <summary>
            /// Each list overload hands the whole sequence, together with this mapper, to
            /// MapperUtilities.MapListAsync, which calls the matching single-item MapAsync for each
            /// element.
            /// </summary>
            public Task<List<TaxOrderLog>> MapListAsync(string contextGuid, IEnumerable<TaxOrderLogBusiness> source, List<TaxOrderLog> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            /// <summary>
            /// GetAllAsync uses this overload, which receives the filtered query as the source.
            /// </summary>
            public Task<List<TaxOrderLogBusiness>> MapListAsync(string contextGuid, IEnumerable<TaxOrderLog> source, List<TaxOrderLogBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            /// <summary>
            /// GetAllReportAsync uses this overload, which receives a list that has already been
            /// loaded with its OrderItem.
            /// </summary>
            public Task<List<TaxOrderLogReportBusiness>> MapListAsync(string contextGuid, IEnumerable<TaxOrderLog> source, List<TaxOrderLogReportBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }


    }
}
