/*
 * Stores and reads the links between placements and orders, each link being one row holding a
 * PlacementGuid and an OrderGuid. Saving and removal run against the context for a named
 * transaction and go through a nested mapper that copies just the two GUIDs between business
 * objects and rows. The report query groups the linked order rows by placement and adds up their
 * amounts. Errors are logged through WebErrorLog, and some database messages are turned into
 * OperationCanceledException.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.OrderDepot;
using EntityCache.Business.OrderDepot.OpenInvoices;
using EntityCache.Core.Repository.Accounting.Order.OpenInvoices;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Builds on the generic no-Guid repository and supplies the mapper, the report query and range
    /// removal.
    /// </summary>
    internal class PlacementOrderRelationPersistanceRepository : PersistenceNoGuidRepository<PlacementOrderRelationBusiness, PlacementOrderRelation>,
         IPlacementOrderRelationRepository
    {
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// One mapper instance serves both directions, so both MapFromDatabase and MapToDatabase
        /// return it until Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<PlacementOrderRelation, PlacementOrderRelationBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PlacementOrderRelationBusiness, PlacementOrderRelation> MapToDatabase => Mapper;

        public PlacementOrderRelationPersistanceRepository(ContextHolder db) : base(db)
        {

        }

        /// <summary>
        /// The IsDisposed flag makes repeated calls return at once. Any error during disposal is
        /// logged and swallowed, so Dispose never throws.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;

                // After this, MapToDatabase and MapFromDatabase return null, so mapping calls on
                // this repository no longer have a mapper.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        // One row is saved as a range of one.
        public override Task<ReturnedSaveFuncInfo> SaveAsync(PlacementOrderRelationBusiness item, CancellationToken token, string tranName) => SaveRangeAsync(new List<PlacementOrderRelationBusiness> { item }, token, tranName);
        /// <summary>
        /// Maps each business item to a row and hands it to AddOrUpdateAsync on the transaction's
        /// context. Each result is collected in the returned ReturnedSaveFuncInfo.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PlacementOrderRelationBusiness> items, CancellationToken token, string tranName)
        {
            // Work here is only done on the context of a named transaction, so a null or empty
            // name throws before anything is touched.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // A null list and an empty list both throw, rather than returning an empty result.
            if (items?.Any() != true)
                throw new Exception("items is null or empty");

            try
            {
                var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                Acc_ModelContext dbcontext = (Acc_ModelContext)context;

                foreach (var item in items)
                {
                    // A null entry stops the loop and returns an error, so the caller does not
                    // commit the items already queued on the context as a whole save.
                    if (item is null)
                    {
                        WebErrorLog.Instance.StartLog("item of list is null!");
                        res.AddReturnedValue(new Exception("item of list is null!"));
                        return res;
                    }
                    var Item = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token).ConfigureAwait(false);
                    // The placement GUID and order GUID are passed as the key values, so a link is
                    // identified by the pair and not by a single id.
                    res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(Item, Item.PlacementGuid, Item.OrderGuid).ConfigureAwait(false));
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The exception is added to res but then rethrown, so the caller receives the
                // exception and not res.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
                throw;
            }
            return res;
        }

        /// <summary>
        /// Returns one report line per placement, built from the links and their order and
        /// placement rows. It returns null rather than an empty list when nothing matches.
        /// </summary>
        public async Task<IEnumerable<PlacementOrderRelationReportBusiness>> GetAllModelAsync(Guid? placementGuid, Guid? orderGuid, CancellationToken token, string tranName)
        {
            // Getting the context happens outside the try, so a failure here is neither logged nor
            // translated by the handlers below.
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext dbcontext = (Acc_ModelContext)context;

            try
            {
                IQueryable<PlacementOrderRelation> dbqu = dbcontext.PlacementOrderRelation.Include(q => q.OrderItem).Include(q => q.OrderItem.TafsilItem).Include(q => q.PlacementItem);
                // This check runs on the whole table before any filter, so an empty table returns
                // null at once.
                if (dbqu is null || !dbqu.Any())
                    return null;

                // A null or Guid.Empty argument means no filter on that column. Passing both as
                // null reports every placement.
                if (placementGuid != Guid.Empty && placementGuid != null)
                    dbqu = dbqu?.Where(q => q.PlacementGuid == placementGuid.Value);
                if (orderGuid != Guid.Empty && orderGuid != null)
                    dbqu = dbqu?.Where(q => q.OrderGuid == orderGuid.Value);

                var dbItem = await dbqu.ToListAsync(token).ConfigureAwait(false);

                // Grouping runs in memory on the loaded list, with one group per PlacementGuid.
                var lst = dbItem?.GroupBy(q => q.PlacementGuid).ToList();
                if (lst is null || !lst.Any())
                    return null;

                // Amounts are summed and the date and daily number take the maximum, while Id2,
                // OrderGuid and the names come from the group's first row. Example: placement P
                // linked to orders with TotalSum 100 and 250 and Tax 9 and 22 gives TotalSum 350
                // and Tax 31, with OrderGuid taken from whichever row came first.
                var res = lst?.Select(q => new PlacementOrderRelationReportBusiness()
                {
                    DailyOrderNumber = (int)q.Max(a => a.OrderItem.DailyFactorNo),
                    DateM = q.Max(b => b.OrderItem.Date),
                    Discount = q.Sum(by => by.OrderItem.Discount),
                    Id2 = q.FirstOrDefault().OrderItem.Id2,
                    OrderGuid = q.FirstOrDefault().OrderGuid,
                    Tax = q.Sum(d => d.OrderItem.Tax),
                    TotalSum = q.Sum(m => m.OrderItem.TotalSum),
                    TafsilName = q.FirstOrDefault().OrderItem.TafsilItem.Name,
                    PlacementTitle = q.FirstOrDefault().PlacementItem.Title,
                    PlacementGuid = q.Key,
                    TotalReceptionSum = q.Sum(n => n.OrderItem.ReceptionSum)
                }).ToList();
                return res;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // These two message texts are treated as a cancellation, so callers see
                // OperationCanceledException instead of a logged error.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // A context fetched without a transaction name is disposed here. With a name, it
                // is left open for the rest of that transaction.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }

        }

        /// <summary>
        /// Maps the business items to rows and removes them from the transaction's context. Errors,
        /// cancellation included, are logged and returned in res rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(List<PlacementOrderRelationBusiness> list, CancellationToken token, string tranName)
        {
            // The same rules as SaveRangeAsync hold: a transaction name is required, and a null or
            // empty list throws.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("TranName");

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            if (list?.Any() != true)
                throw new Exception("items is null or empty");

            try
            {
                var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                Acc_ModelContext dbcontext = (Acc_ModelContext)context;

                var dbList = await MapToDatabase.MapListAsync(ContextGuid, list, tranName: tranName, token: token).ConfigureAwait(false);
                // RemoveRange only marks the mapped entities as deleted in the change tracker.
                // Nothing in this method writes to the database.
                dbcontext.PlacementOrderRelation.RemoveRange(dbList);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }

        /// <summary>
        /// Copies only PlacementGuid and OrderGuid in each direction. The list methods hand each
        /// element back to this mapper through MapperUtilities.
        /// </summary>
        private class mapper : IItemAsyncMapper<PlacementOrderRelationBusiness, PlacementOrderRelation>,
              IItemAsyncMapper<PlacementOrderRelation, PlacementOrderRelationBusiness>
        {
            public Task<PlacementOrderRelation> MapAsync(string contextGuid, PlacementOrderRelationBusiness source, PlacementOrderRelation destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source maps to a null result, even if a destination object was
                    // supplied.
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination is null)
                        destination = new PlacementOrderRelation();
                    destination.PlacementGuid = source.PlacementGuid;
                    destination.OrderGuid = source.OrderGuid;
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

            public Task<PlacementOrderRelationBusiness> MapAsync(string contextGuid, PlacementOrderRelation source, PlacementOrderRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // The context GUID is given both to the constructor and in the next line, so a
                    // supplied destination also gets the current contextGuid.
                    if (destination is null)
                        destination = new PlacementOrderRelationBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.PlacementGuid = source.PlacementGuid;
                    destination.OrderGuid = source.OrderGuid;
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

            public Task<List<PlacementOrderRelation>> MapListAsync(string contextGuid, IEnumerable<PlacementOrderRelationBusiness> source, List<PlacementOrderRelation> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Both list overloads pass this instance, so each element is mapped by the
                // matching single-item MapAsync above.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<PlacementOrderRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<PlacementOrderRelation> source, List<PlacementOrderRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
