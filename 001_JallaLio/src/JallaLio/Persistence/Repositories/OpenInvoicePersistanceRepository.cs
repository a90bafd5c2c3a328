/*
 * Maps open invoices between business objects and database rows and stores them, together with
 * their placement and order relation lists, through a context obtained by transaction name. Reads
 * and lookups dispose the context themselves only when no transaction name is given, while
 * SaveAsync requires one and never disposes it. SaveAsync writes the invoice row first, then syncs
 * each non-empty relation list by deleting stale rows and passing the list to its relation
 * repository. GetAsync maps the row back and then lets both relation repositories fill the result.
 * Errors whose message shows a cancelled operation or closed connection surface as
 * OperationCanceledException; other errors are logged and rethrown.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache.Business.OrderDepot.OpenInvoices;
using EntityCache.Core.Repository.Accounting.Order.OpenInvoices;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class OpenInvoicePersistanceRepository : PersistenceRepository<OpenInvoiceBusiness, OpenInvoice>, IOpenInvoiceRepository, IEditableDelivery
    {
        /// <summary>
        /// The base class is told that invoices carry a status and a modified value; the mapper
        /// copies both in each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Both mapping directions are served by the one nested mapper instance, so they return
        /// null once Dispose has cleared it.
        /// </summary>
        public override IItemAsyncMapper<OpenInvoice, OpenInvoiceBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<OpenInvoiceBusiness, OpenInvoice> MapToDatabase => Mapper;

        /// <summary>
        /// Both relation repositories are built on the same ContextHolder as this repository, so
        /// they resolve contexts by the same transaction names.
        /// </summary>
        private OpenInvoicePlacementRelationPersistanceRepository _placementRepo;
        private OpenInvoiceOrderRelationPersistanceRepository _orderRepo;

        #region .Ctor


        public OpenInvoicePersistanceRepository(ContextHolder db) : base(db)
        {
            try
            {
                // If either constructor throws, the error is only logged and the remaining field
                // stays null.
                _placementRepo = new OpenInvoicePlacementRelationPersistanceRepository(db);
                _orderRepo = new OpenInvoiceOrderRelationPersistanceRepository(db);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex, ""); }

        }

        #endregion
        public override void Dispose()
        {
            try
            {
                // Repeat calls return here; the flag is set before base.Dispose runs, so a
                // throwing base call still leaves the instance marked disposed.
                if (IsDisposed)
                    return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex, ""); }
        }
        public async Task<int> GetNextNumberAsync(CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // Sorting by Number descending and taking one row reads the current maximum.
                var item = await db.OpenInvoice.OrderByDescending(x => x.Number).Take(1).SingleOrDefaultAsync(token).ConfigureAwait(false);
                // The next number is the maximum plus one, or 1 on an empty table; with a highest
                // Number of 41 this returns 42.
                return (item?.Number ?? 0) + 1;
            }
            catch (ThreadAbortException) { throw; }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // Only these two message texts turn a general failure into a cancellation; any
                // other exception is logged and rethrown unchanged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
            finally
            {
                // A context fetched without a transaction name belongs to this call and is
                // disposed here; a named one is left open for its transaction.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Looks up an invoice by its Number and returns that row's Guid.
        /// </summary>
        public async Task<Guid> Id2ToGuidAsync(int id2, CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor())
            {
                try
                {
                    // FirstOrDefault is used, so if several rows share the Number the first one
                    // returned is taken.
                    var result = await db.OpenInvoice.FirstOrDefaultAsync(x => x.Number == id2, token).ConfigureAwait(false);
                    // Guid.Empty signals that no invoice has this number.
                    return result?.Guid ?? Guid.Empty;
                }
                catch (ThreadAbortException) { throw; }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "")
        {
            // Every call throws; this repository takes no part in delivery updates through this
            // interface.
            throw new NotSupportedException();
        }

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(OpenInvoiceBusiness item, CancellationToken token, string tranName)
        {
            // An empty string is rejected as well as null, because the context here must come from
            // a named transaction.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using (new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // Business fields are copied onto a new entity instance, and AddOrUpdateAsync
                    // then decides between insert and update by the invoice Guid.
                    var q = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                    ret.AddReturnedValue(await db.AddOrUpdateAsync(q, q.Guid).ConfigureAwait(false));
                    // If storing the invoice row reported an error, the relation lists are not
                    // touched.
                    if (ret.HasError)
                        return ret;
                    // A null or empty list skips syncing entirely, so stored placement relations
                    // remain as they were rather than being cleared.
                    if (item.PlacementRelationList?.Any() == true)
                    {
                        // Rows of this invoice whose PlacementGuid is missing from the new list
                        // are removed; with stored placements A, B, C and a new list of B, D, rows
                        // A and C are removed and B, D go to SaveRangeAsync.
                        if (db.OpenInvoicePlacementRelation.Where(q => q.InvoiceGuid == item.Guid && !item.PlacementRelationList.Select(q => q.PlacementGuid).Contains(q.PlacementGuid))?.Any() == true)
                            db.OpenInvoicePlacementRelation.RemoveRange(db.OpenInvoicePlacementRelation.Where(q => q.InvoiceGuid == item.Guid && !item.PlacementRelationList.Select(q => q.PlacementGuid).Contains(q.PlacementGuid)));
                        ret.AddReturnedValue(await _placementRepo.SaveRangeAsync(item.PlacementRelationList, token, tranName).ConfigureAwait(false));
                    }
                    if (item.OrderRelationList?.Any() == true)
                    {
                        // Same sync as for placements, keyed by OrderGuid: stored order relations
                        // not in the new list are marked for deletion.
                        if (db.OpenInvoiceOrderRelation.Where(q => q.InvoiceGuid == item.Guid && !item.OrderRelationList.Select(q => q.OrderGuid).Contains(q.OrderGuid))?.Any() == true)
                            db.OpenInvoiceOrderRelation.RemoveRange(db.OpenInvoiceOrderRelation.Where(q => q.InvoiceGuid == item.Guid && !item.OrderRelationList.Select(q => q.OrderGuid).Contains(q.OrderGuid)));
                        // Results from both relation saves are merged into the same
                        // ReturnedSaveFuncInfo as the invoice save.
                        ret.AddReturnedValue(await _orderRepo.SaveRangeAsync(item.OrderRelationList, token, tranName).ConfigureAwait(false));
                    }
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "");
                    // The exception is recorded on the result and then rethrown, so callers see
                    // the throw rather than the returned info.
                    ret.AddReturnedValue(ex);
                    throw;
                }
                return ret;
            }
        }

        public async Task<OpenInvoiceBusiness> GetByOrderGuidAsync(Guid orderGuid, CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // An empty order Guid returns null without a query.
                if (orderGuid == Guid.Empty)
                    return null;
                // The first relation row for this order gives the invoice Guid; null is returned
                // when the order has no relation.
                var order = await db.OpenInvoiceOrderRelation.FirstOrDefaultAsync(q => q.OrderGuid == orderGuid, token).ConfigureAwait(false);
                if (order == null)
                    return null;
                // The full invoice, with both relation lists, is loaded through GetAsync under the
                // same transaction name.
                return await GetAsync(order.InvoiceGuid, token, tranName).ConfigureAwait(false);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
        }
        public override async Task<OpenInvoiceBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (new JaegerMonitor())
            {
                try
                {
                    // FindAsync looks the row up by its key Guid; a missing row yields null.
                    var q = await db.OpenInvoice.FindAsync(guid).ConfigureAwait(false);
                    if (q == null)
                        return null;
                    // After mapping the row, each relation repository is given the business object
                    // so it can fill its relation list; order relations are loaded before
                    // placements.
                    var ret = await MapFromDatabase.MapAsync(ContextGuid, q, null, tranName, token).ConfigureAwait(false);
                    await _orderRepo.GetAllAsync(ret, token, tranName).ConfigureAwait(false);
                    await _placementRepo.GetAllAsync(ret, token, tranName).ConfigureAwait(false);
                    return ret;
                }
                catch (ThreadAbortException) { throw; }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
            }

        }
        #region [** Mapper **]
        /// <summary>
        /// Dispose sets this to null, so mapping properties return null after disposal.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        private class mapper :
        IItemAsyncMapper<OpenInvoiceBusiness, OpenInvoice>,
        IItemAsyncMapper<OpenInvoice, OpenInvoiceBusiness>
        {
            #region [** Business2Database **]
            /// <summary>
            /// Business-to-database direction: copies the fields onto the given destination, or
            /// onto a new OpenInvoice when none is passed.
            /// </summary>
            public Task<OpenInvoice> MapAsync(string contextGuid, OpenInvoiceBusiness source, OpenInvoice destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source yields a completed task holding null instead of throwing.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new OpenInvoice();
                    // The same field set is copied in the database-to-business direction.
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.DateM = source.DateM;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Description = source.Description;
                    destination.ReceptionGuid = source.ReceptionGuid;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.PeopleCount = source.PeopleCount;
                    destination.SanadNo = source.SanadNo;
                    destination.Sum = source.Sum;
                    destination.Number = source.Number;
                    destination.SettlementDate = source.SettlementDate;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }
            }

            #endregion
            #region [** Database2Business **]

            /// <summary>
            /// Database-to-business direction: a new object is built with the context Guid when no
            /// destination is passed.
            /// </summary>
            public Task<OpenInvoiceBusiness> MapAsync(string contextGuid, OpenInvoice source, OpenInvoiceBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new OpenInvoiceBusiness(contextGuid);
                    // ContextGuid is set even on a supplied destination, so a reused object takes
                    // the caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.DateM = source.DateM;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Description = source.Description;
                    destination.ReceptionGuid = source.ReceptionGuid;
                    destination.PardakhtGuid = source.PardakhtGuid;
                    destination.PeopleCount = source.PeopleCount;
                    destination.SanadNo = source.SanadNo;
                    destination.Sum = source.Sum;
                    destination.Number = source.Number;
                    destination.SettlementDate = source.SettlementDate;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }
            }

            #endregion

            #region List
            /// <summary>
            /// List mapping hands each item to this mapper through MapperUtilities, passing the
            /// same context Guid, destination and transaction name.
            /// </summary>
            public Task<List<OpenInvoice>> MapListAsync(string contextGuid, IEnumerable<OpenInvoiceBusiness> source, List<OpenInvoice> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<OpenInvoiceBusiness>> MapListAsync(string contextGuid, IEnumerable<OpenInvoice> source, List<OpenInvoiceBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            #endregion

        }
        #endregion
    }


}
