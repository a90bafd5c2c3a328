/*
 * Stores and loads hotel receipts through Entity Framework, along with their detail lines and
 * customer links, which are held by two child repositories built on the same ContextHolder. Reads
 * fetch the receipt row and map it to a business object with the nested mapper, then attach the
 * customers and details. Saves write the header first, delete all existing child rows, flush, and
 * then insert the current children. Every database call gets its context by transaction name. Read
 * methods treat an empty name as owning the context and dispose it in finally, while saves and
 * removals demand a name. Two specific exception messages are turned into
 * OperationCanceledException so callers see them as cancellation.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Business.Accounting.Hotel.ReportsT;
using EntityCache.Core.Repository.Accounting.Hotel;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.MetaData.Hotel;
using PacketParser.Filters.Hotel;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    /// <summary>
    /// Repository for Receipt rows that also implements the receipt-specific queries of
    /// IReceiptRepository: the next receipt number and a filtered report list.
    /// </summary>
    internal class ReceiptPersistenceRepository : PersistenceRepository<ReceiptBusiness, Receipt>,
        IReceiptRepository
    {
        #region BaseMapper



        /// <summary>
        /// Set on the first Dispose call so later calls return at once instead of disposing the
        /// children and base a second time.
        /// </summary>
        private bool _isDisposed;



        /// <summary>
        /// Child repository for detail lines, built on the same ContextHolder so it resolves
        /// contexts by the same transaction names as this repository.
        /// </summary>
        private ReceiptDetailPersistenceRepository _detRepo;
        private CustomerReceiptRelationPersistenceRepository _customerRepo;
        /// <summary>
        /// Both directions return the one nested mapper instance, which implements the mapping each
        /// way; after Dispose both return null.
        /// </summary>
        public override IItemAsyncMapper<Receipt, ReceiptBusiness> MapFromDatabase => Mapper;


        public override IItemAsyncMapper<ReceiptBusiness, Receipt> MapToDatabase => Mapper;

        /// <summary>
        /// Reported as true; the mapper copies Status and Modified between entity and business
        /// object in both directions.
        /// </summary>
        public override bool HasStatus => true;

        public override bool HasModified => true;
        #endregion


        private mapper Mapper { get; set; } = new mapper();

        public ReceiptPersistenceRepository(ContextHolder db) : base(db)
        {
            // If creating either child repository throws, the error is only logged and that field
            // stays null; Dispose copes with this through null-conditional calls.
            try
            {
                _detRepo = new ReceiptDetailPersistenceRepository(db);
                _customerRepo = new CustomerReceiptRelationPersistenceRepository(db);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;

                // Dropping the mapper makes MapFromDatabase and MapToDatabase return null once the
                // repository is disposed.
                Mapper = null;


                _detRepo?.Dispose();
                _detRepo = null;

                _customerRepo?.Dispose();
                _customerRepo = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public override async Task<ReceiptBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)

        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

            try
            {
                // FindAsync looks up by primary key; an unknown guid yields null, which the method
                // returns as is rather than throwing.
                Receipt item = await dbcontext.Receipt.FindAsync(guid);
                if (item == null)
                    return null;
                var res = await MapFromDatabase.MapAsync(ContextGuid, item, null, tranName, token);

                // Customer links are loaded by the receipt guid and added to the business object
                // only when at least one exists.
                var _customerList = await _customerRepo.GetAllAsync(guid, token, tranName);
                if (_customerList is not null && _customerList.Any())
                    await res.AddRangeToCustomerListAsync(_customerList, true);
                // The returned value is not assigned, so any details reach the caller only through
                // the business object passed in.
                await _detRepo.GetAllAsync(res, token, tranName);
                return res;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // These two messages, raised when a query is cancelled or its connection closed,
                // are rethrown as OperationCanceledException so callers handle them like token
                // cancellation; any other error is logged and rethrown unchanged.
                if (ex.Message.Contains("Operation cancelled by user.") || 
                    ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                {
                    WebErrorLog.Instance.StartLog(ex);

                    throw;
                }
            }
            finally
            {
                // With no transaction name the context is treated as owned by this call and
                // disposed here; under a named transaction it is left open for later calls using
                // that name.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ReceiptBusiness recipt, CancellationToken token, string tranName)

        {
            // Saving requires a named transaction and a non-empty receipt guid; if either is
            // missing, an ArgumentNullException naming tranName is raised.
            if (string.IsNullOrEmpty(tranName) || recipt.Guid == Guid.Empty)
                throw new ArgumentNullException(nameof(tranName));
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            // Timing span for the whole save, disposed in finally whether the save succeeds or
            // throws.
            var monitor = new JaegerMonitor("SaveAsync");
            try
            {
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                var newitem = await MapToDatabase.MapAsync(ContextGuid, recipt, null, tranName, token);

                // The header is added or updated by its guid first; if that reports an error, the
                // method stops before touching any child rows.
                res.AddReturnedValue(
                    await dbcontext.AddOrUpdateAsync(newitem, newitem.Guid));
                if (res.HasError)
                    return res;
                // All existing detail rows and customer links for this receipt are deleted, and
                // the deletions are flushed, before the current lists are inserted. For example, a
                // receipt stored with three details and edited down to two ends with exactly those
                // two, because the three old rows are gone first.
                res.AddReturnedValue(
                    await _detRepo.RemoveAsync(
                        recipt.Guid, token, tranName));
                res.AddReturnedValue(
                    await _customerRepo.RemoveRangeAsync(
                        newitem.Guid, token, tranName));
                await dbcontext.SaveChangesAsync(token);
                if (res.HasError)
                    return res;



                // ToList copies the business collections into new lists, and a null collection
                // stays null through the ?. operator.
                res.AddReturnedValue(
                    await _detRepo.SaveAsync(
                        recipt.ReceiptDetailList?.ToList(), recipt.Guid, token, tranName));
                res.AddReturnedValue(
                    await _customerRepo.SaveRangeAsync(
                        recipt.CustomerList?.ToList(), token, tranName));
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex, "", "SaveAsync");
                throw;
            }
            finally
            {
                monitor?.Dispose();
            }
            return res;
        }

        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)

        {
            // Removal, like saving, needs a named transaction.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var monitor = new JaegerMonitor("RemoveAsync");
            try
            {
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                var recipt = await dbcontext.Receipt.FindAsync(guid);
                // A guid with no stored receipt returns an empty result, so removing a missing
                // receipt does nothing.
                if (recipt == null)
                    return res;
                // Children are deleted before the header; if either child removal reports an
                // error, the header row is kept.
                res.AddReturnedValue(
                    await _detRepo.RemoveAsync(
                        guid, token, tranName));
                res.AddReturnedValue(
                    await _customerRepo.RemoveRangeAsync(
                        recipt.Guid, token, tranName));
                if (res.HasError)
                    return res;



                // The header is only marked for deletion in the context; this method does not call
                // SaveChangesAsync afterwards.
                dbcontext.Receipt.Remove(recipt);
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex, "", "RemoveAsync");
            }
            finally
            {
                monitor?.Dispose();
            }
            return res;
        }


        public async Task<int> GetNextNumberRecipt(CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

            using (new JaegerMonitor("GetNextNumberRecipt"))
            {
                try
                {
                    // Only the row with the largest Number is read. Example: if the highest stored
                    // Number is 41, the method returns 42; with no receipts item is null and it
                    // returns 1.
                    var item = await dbcontext.Receipt.OrderByDescending(x => x.Number).Take(1).SingleOrDefaultAsync(token);
                    return (item?.Number ?? 0) + 1;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);

                        throw;
                    }

                }
                finally
                {
                    // The context is disposed only when no transaction name was given, matching
                    // GetAsync.
                    if (string.IsNullOrEmpty(tranName))
                        await dbcontext.DisposeAsync();
                }
            }
        }


        public async Task<IEnumerable<ReceiptReportBusiness>> GetAllAsync(ReceiptFilter filter, CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            using (new JaegerMonitor("GetAllAsync"))
            {
                try
                {
                    // Filters are composed onto the query, so they run in the database together
                    // with the projection below.
                    IQueryable<Receipt> entity = dbcontext.Receipt;
                    if (filter is not null)
                    {
                        // Both date bounds are inclusive: with DateFrom and DateTo set to the same
                        // value, only receipts whose DateM equals it are kept. A null filter keeps
                        // every receipt.
                        if (filter.DateFrom.HasValue)
                            entity = entity?.Where(q => q.DateM >= filter.DateFrom);
                        if (filter.DateTo.HasValue)
                            entity = entity?.Where(q => q.DateM <= filter.DateTo);
                        if (filter.CustomerGuid.HasValue)
                            entity = entity?.Where(q => q.CustomerGuid == filter.CustomerGuid);
                    }

                    // Any() runs as its own query first; when nothing matches, the method returns
                    // null rather than an empty list, so callers must check for null.
                    if (entity is null || !entity.Any())
                        return null;
                    // Each report row is built inside the translated query: TotalPrice sums the
                    // TotalPrice of the receipt's detail rows, PeopleCount counts its
                    // CustomerReceipt rows, and the names come from the Tafsil, PresenterTafsil
                    // and Order.CashierItem navigations.
                    return await entity.Select(q => new ReceiptReportBusiness
                    {
                        CustomerName = q.Tafsil.Name,
                        DateM = q.DateM,
                        Description = q.Description,
                        Discount = q.Discount,
                        Guid = q.Guid,
                        Number = q.Number,
                        ProsenterName = q.PresenterTafsil.Name,
                        TotalPrice = q.ReceiptDetails.Sum(p => p.TotalPrice),
                        UserName = q.Order.CashierItem.Name,
                        TafsilGuid = q.CustomerGuid,
                        PeopleCount = q.CustomerReceipt.Count()
                    }).ToListAsync(token);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                        ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);

                        throw;
                    }

                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbcontext.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Implements both mapping directions on one instance. Neither direction awaits anything,
        /// so results are wrapped with Task.FromResult, and tranName and token go unused;
        /// contextGuid is used only when building a business object.
        /// </summary>
        private class mapper : IItemAsyncMapper<ReceiptBusiness, Receipt>, IItemAsyncMapper<Receipt, ReceiptBusiness>
        {
            #region Destination

            public Task<Receipt> MapAsync(string contextGuid, ReceiptBusiness source,
                Receipt destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source maps to null, whatever destination was passed in.
                    if (source == null)
                    {
                        destination = null;

                        return Task.FromResult(destination);
                    }


                    // An existing destination is overwritten field by field, so the mapper can
                    // update a given entity as well as build a new one.
                    if (destination == null)
                        destination = new Receipt();
                    destination.Guid = source.Guid;
                    destination.PresenterGuid = source.PresenterGuid;
                    destination.OrderGuid = source.OrderGuid;
                    destination.CustomerGuid = source.CustomerGuid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;

                    destination.Number = source.Number;
                    destination.Discount = source.Discount;
                    destination.Penalty = source.Penalty;
                    destination.PepolCount = source.PepolCount;
                    destination.DateM = source.DateM;
                    // MetaData is stored as the JSON string produced from the business object's
                    // metadata.
                    destination.MetaData = PacketParser.Json.ToStringJson(source.MetaData);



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
                        throw new OperationCanceledException();
                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);

                        throw;
                    }
                }
            }

            #endregion

            #region Source

            public Task<ReceiptBusiness> MapAsync(string contextGuid, Receipt source,
                ReceiptBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A new business object is created with the context guid, and ContextGuid is
                    // then set again so that a reused destination also carries the current
                    // context.
                    if (destination == null)
                        destination = new ReceiptBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.PresenterGuid = source.PresenterGuid;
                    destination.OrderGuid = source.OrderGuid;
                    destination.CustomerGuid = source.CustomerGuid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.Description = source.Description;
                    destination.Number = source.Number;
                    destination.Discount = source.Discount;
                    destination.PepolCount = source.PepolCount;
                    destination.DateM = source.DateM;
                    // A freshly loaded receipt is marked None so it starts as unchanged
                    // against the stored row.
                    destination.ChangeStatus = EntityChangeSt.None;
                    // Null or empty stored MetaData is not parsed, which leaves the destination's
                    // existing MetaData value untouched.
                    if (!string.IsNullOrEmpty(source.MetaData))
                        destination.MetaData = Json.FromJson<ReceiptMetaData>(source.MetaData);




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
                        throw new OperationCanceledException();
                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);

                        throw;
                    }
                }
            }

            #endregion

            #region Aggregator



            /// <summary>
            /// List mapping delegates to MapperUtilities and hands in this mapper to convert each
            /// item.
            /// </summary>
            public Task<List<Receipt>> MapListAsync(string contextGuid, IEnumerable<ReceiptBusiness> source,
                List<Receipt> destination = null, string tranName = "", CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            public Task<List<ReceiptBusiness>> MapListAsync(string contextGuid, IEnumerable<Receipt> source,
                List<ReceiptBusiness> destination = null, string tranName = "", CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            #endregion
        }
    }
}
