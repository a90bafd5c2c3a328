/*
 * Stores and reads links between customers and receipts through an Entity Framework context taken
 * from the shared context holder. The nested mapper turns business objects into rows and back, and
 * serves as both MapToDatabase and MapFromDatabase. SaveRangeAsync feeds each item through
 * SaveAsync, while RemoveRangeAsync and GetAllAsync work on every row with a given receipt guid.
 * The transaction name decides context lifetime: with an empty name RemoveRangeAsync saves its own
 * deletions and GetAllAsync disposes its own context; otherwise both are left to whoever holds the
 * named transaction.
 */
using AccControllers.Controllers.Accounting.Relations.RelationsExtentions;
using AccDataAnnotation.InsertUpdateAttribute;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Hotel;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    internal class CustomerReceiptRelationPersistenceRepository : PersistenceNoGuidRepository<CustomerReceiptRelationBusiness, CustomerReceiptRelation>, ICustomerReceiptRelationRepository
    {
        /// <summary>
        /// Set on the first Dispose call so that later calls return at once instead of disposing
        /// the base a second time.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Both mapping properties hand out the same mapper instance, which implements the two
        /// directions; once Dispose has run they return null.
        /// </summary>
        public override IItemAsyncMapper<CustomerReceiptRelation, CustomerReceiptRelationBusiness> MapFromDatabase { get => Mapper; }

        public override IItemAsyncMapper<CustomerReceiptRelationBusiness, CustomerReceiptRelation> MapToDatabase { get => Mapper; }
        private mapper Mapper { get; set; } = new mapper();
        public CustomerReceiptRelationPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        /// <summary>
        /// Disposal is guarded by _isDisposed, and any exception raised while disposing is logged
        /// and not passed on to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Maps the business item to a row and hands it to AddOrUpdateAsync along with its customer
        /// and receipt guids, adding that call's outcome to the result. Exceptions other than
        /// ThreadAbortException are logged and stored in the returned result rather than thrown, so
        /// callers must inspect it.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(CustomerReceiptRelationBusiness item, short TryCount, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new();
            using var monitor = new JaegerMonitor();
            try
            {
                // The cast expects the named context to be an Acc_ModelContext; any other type
                // throws InvalidCastException, which the catch below records.
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                var dbItem = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);
                res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(dbItem, dbItem.CustomerGuid, dbItem.ReceiptGuid));
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Saves the items one at a time in order, awaiting each SaveAsync and merging its result,
        /// so a failing item is recorded and the rest are still tried. A null or empty sequence
        /// returns an empty result without opening a context.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<CustomerReceiptRelationBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                if (items is not { } b || !b.Any())
                    return res;
                foreach (var item in items)
                    res.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Deletes every relation row for one receipt. When no row matches, it returns an empty
        /// result and marks nothing for deletion; exceptions, including any from the save, are
        /// logged and returned in the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid receiptGuid, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                // The query is not run here: Any() executes it once to test for rows, and
                // RemoveRange enumerates it again to load the rows it marks.
                var customerRange = dbcontext.CustomerReciptRelation.Where(q => q.ReceiptGuid == receiptGuid);
                if (customerRange is null || !customerRange.Any())
                    return res;

                // The rows are marked as deleted in the context; a context opened without a
                // transaction name is saved here, otherwise the caller must save it for the rows to go.
                dbcontext.RemoveRange(customerRange);
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.SaveChangesAsync(token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Loads every relation row for the receipt with its Customer included, so Name and Family
        /// can be read without further queries, then projects each row to a business object. No
        /// rows gives null rather than an empty list, and errors are logged and rethrown.
        /// </summary>
        public async Task<IEnumerable<CustomerReceiptRelationBusiness>> GetAllAsync(Guid receiptGuid, CancellationToken token, string tranName)
        {
            // Taken before the try so that the finally block can reach it; if getting the context
            // fails, nothing is disposed and the exception goes straight to the caller.
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var customers = await dbcontext.CustomerReciptRelation.Include(q => q.Customer).Where(q => q.ReceiptGuid == receiptGuid).ToListAsync(token);

                if (customers is not { } cu || !cu.Any())
                    return null;
                // Each item is built with the Guid.Empty string as its constructor context guid
                // and then given the repository's ContextGuid by the initializer. For example, two
                // rows for the receipt give a list of two items, each carrying its own customer's
                // name and family.
                return cu.Select(q => new CustomerReciptBusinessWithEmptyConstructor
                {
                    ContextGuid = ContextGuid,
                    CustomerFamily = q.Customer.Family,
                    CustomerGuid = q.CustomerGuid,
                    CustomerName = q.Customer.Name,
                    ReceiptGuid = q.ReceiptGuid,
                }).ToList();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // A context opened without a transaction name is disposed here, after both the
                // return value and any exception; a named one stays open for its transaction.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }


        private class mapper : IItemAsyncMapper<CustomerReceiptRelationBusiness, CustomerReceiptRelation>, IItemAsyncMapper<CustomerReceiptRelation, CustomerReceiptRelationBusiness>
        {
            /// <summary>
            /// Row to business: a null source gives null, and a supplied destination is filled in
            /// place. ContextGuid is written even when the destination already existed. Errors are
            /// logged and rethrown.
            /// </summary>
            public Task<CustomerReceiptRelationBusiness> MapAsync(string contextGuid, CustomerReceiptRelation source, CustomerReceiptRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination is null)
                    {
                        destination = new CustomerReceiptRelationBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.CustomerGuid = source.CustomerGuid;
                    destination.ReceiptGuid = source.ReceiptGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Business to row copies only the customer and receipt guids, and the business
            /// object's ContextGuid is not carried over; errors are logged and rethrown.
            /// </summary>
            public Task<CustomerReceiptRelation> MapAsync(string contextGuid, CustomerReceiptRelationBusiness source, CustomerReceiptRelation destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination is null)
                    {
                        destination = new CustomerReceiptRelation();
                    }
                    destination.CustomerGuid = source.CustomerGuid;

                    destination.ReceiptGuid = source.ReceiptGuid;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Both list overloads pass the work to the MapListAsync extension, handing it this
            /// mapper for the elements.
            /// </summary>
            public Task<List<CustomerReceiptRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<CustomerReceiptRelation> source, List<CustomerReceiptRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<CustomerReceiptRelation>> MapListAsync(string contextGuid, IEnumerable<CustomerReceiptRelationBusiness> source, List<CustomerReceiptRelation> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
        /// <summary>
        /// Supplies a parameterless constructor so that GetAllAsync can build items with an object
        /// initializer; the Guid.Empty string passed to the base is overwritten there by the
        /// repository's ContextGuid.
        /// </summary>
        internal class CustomerReciptBusinessWithEmptyConstructor : CustomerReceiptRelationBusiness
        {
            public CustomerReciptBusinessWithEmptyConstructor() : base(Guid.Empty.ToString())
            {
            }
        }
    }
}
