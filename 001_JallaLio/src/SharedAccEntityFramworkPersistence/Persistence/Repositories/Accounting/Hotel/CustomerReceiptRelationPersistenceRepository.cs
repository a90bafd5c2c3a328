/*
 * Stores and reads the links between customers and receipts, converting
 * CustomerReceiptRelationBusiness objects to and from CustomerReceiptRelation rows through the
 * nested mapper. SaveAsync upserts one link, passing CustomerGuid and ReceiptGuid to
 * AddOrUpdateAsync as the key values. SaveRangeAsync feeds each item to SaveAsync.
 * RemoveRangeAsync and GetAllAsync work on every link of one receipt. Each method gets its
 * database context from the inherited holder by transaction name. When that name is empty,
 * RemoveRangeAsync and GetAllAsync own the context and dispose it themselves; otherwise it stays
 * open for the transaction.
 */
using JallaLio;
using JallaLio.Entities;
using JallaLio.Model;
using JallaLio.Persistence;

using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Hotel;

using Microsoft.EntityFrameworkCore;

using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    internal partial class CustomerReceiptRelationPersistenceRepository : PersistenceNoGuidRepository<CustomerReceiptRelationBusiness, CustomerReceiptRelation>, ICustomerReceiptRelationRepository
    {
        #region Props

        private bool _isDisposed = false;

        /// <summary>
        /// Both directions return the same nested mapper instance, and both return null once
        /// Dispose has cleared it.
        /// </summary>
        public override IItemAsyncMapper<CustomerReceiptRelation, CustomerReceiptRelationBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<CustomerReceiptRelationBusiness, CustomerReceiptRelation> MapToDatabase => Mapper;


        private mapper Mapper { get; set; } = new mapper();


        #endregion Props

        #region Ctore

        public CustomerReceiptRelationPersistenceRepository(ContextHolder db) : base(db)
        {

        }
        #endregion Ctore


        #region Methods
        /// <summary>
        /// The _isDisposed flag makes repeat calls return at once. Any exception is logged instead
        /// of propagated.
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
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Maps the item to a row and passes it to AddOrUpdateAsync in the transaction's context.
        /// This method itself neither calls SaveChangesAsync nor disposes the context.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(CustomerReceiptRelationBusiness item, CancellationToken token, string tranName)
        {
            
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            using JaegerMonitor monitor = new(); 

            try
            {
                Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                var changeValue = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                
                res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(changeValue, changeValue.CustomerGuid, changeValue.ReceiptGuid));
                
            }
            catch (ThreadAbortException)
            {
                // Thread aborts and cancellations pass straight up without being logged.
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Other failures are logged and added to res, then rethrown, so the caller gets
                // the exception rather than the returned result.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
                throw;
            }

            return res;
        }

        /// <summary>
        /// Because SaveAsync rethrows, the first failure ends the loop here, cancellation included.
        /// It is logged, added to res and returned instead of thrown. Earlier items' upserts are
        /// not undone, and later items are skipped.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<CustomerReceiptRelationBusiness> items, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {

                // Null or empty input returns an empty result. For null, items?.Any() yields null,
                // negating null stays null, and ?? turns it into true.
                if (!items?.Any() ?? true)
                    return res;
                                
                foreach (var item in items)
                {
                    res.AddReturnedValue(await SaveAsync(item, token, tranName));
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
        /// Deletes every customer link of one receipt. Errors, cancellation included, are logged
        /// and returned in res rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid receiptGuid, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // Declared outside the try so that finally can dispose it. It stays null if
            // GetContextAsync fails, and the null check there covers that case.
            Acc_ModelContext dbcontext = null;
            try
            {
                // Runs in the named transaction's context. Rows are only marked for removal here;
                // changes are saved in this method only when no transaction name is given.
                dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                var changeValue = dbcontext.CustomerReciptRelation.Where(q => q.ReceiptGuid == receiptGuid);
                // Any() runs the query against the database. With no matching rows, nothing is
                // marked and nothing is saved.
                if (changeValue == null || !changeValue.Any())
                {
                    return res;
                }
                dbcontext.RemoveRange(changeValue);
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.SaveChangesAsync(token);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Only a context obtained without a transaction name belongs to this call. A named
                // transaction's context must stay open for the rest of that transaction.
                if (string.IsNullOrEmpty(tranName) && dbcontext != null)
                    await dbcontext.DisposeAsync();
            }
            return res;
        }


        /// <summary>
        /// Returns the receipt's links with customer name and family filled in. When the receipt
        /// has none, it returns null, not an empty list.
        /// </summary>
        public async Task<IEnumerable<CustomerReceiptRelationBusiness>> GetAllAsync(Guid receiptGuid, CancellationToken token, string tranName)
        {
            // Obtained before the try, so a failure here propagates without reaching the finally
            // block.
            Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                // Include loads each row's Customer in the same query, because the projection
                // below reads Customer.Family and Customer.Name.
                var tmp = await dbcontext.CustomerReciptRelation.Include(q => q.Customer).Where(q => q.ReceiptGuid == receiptGuid).ToListAsync(token);
                if (tmp == null || !tmp.Any())
                    return null;


                // Each row becomes a CustomerReciptBusinessWithEmptyConstructor carrying this
                // repository's ContextGuid, the two keys, and the customer's name and family.
                var res = tmp.Select(q => new CustomerReciptBusinessWithEmptyConstructor()
                {
                    ContextGuid = ContextGuid,
 
                    CustomerFamily = q.Customer.Family,
                    CustomerGuid = q.CustomerGuid,
                    CustomerName = q.Customer.Name,                    
                    ReceiptGuid = q.ReceiptGuid,                    
                }).ToList();
                return res;
            }
            catch (OperationCanceledException ex)
            {
                throw;
            }
            catch (Exception ex)
            {
                // A failure whose message contains either text becomes an
                // OperationCanceledException without logging, so callers treat it as cancellation.
                // Any other error is logged and rethrown.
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
                    await dbcontext.DisposeAsync();
            }
        }

        #endregion Methods



        #region Helper

        /// <summary>
        /// Converts single items in both directions. The list overloads hand this mapper, the
        /// context and the transaction name to MapperUtilities.MapListAsync.
        /// </summary>
        class mapper : IItemAsyncMapper<CustomerReceiptRelationBusiness, CustomerReceiptRelation>, IItemAsyncMapper<CustomerReceiptRelation, CustomerReceiptRelationBusiness>
        {
            /// <summary>
            /// Row to business. A null source gives null, a supplied destination is filled in
            /// place, and ContextGuid is always set from the argument. Cancellation and the two
            /// message texts surface as OperationCanceledException; other errors are logged and
            /// rethrown.
            /// </summary>
            public async Task<CustomerReceiptRelationBusiness> MapAsync(string contextGuid, CustomerReceiptRelation source, CustomerReceiptRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination is null)
                    {
                        destination = new CustomerReceiptRelationBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.CustomerGuid = source.CustomerGuid;
                    destination.ReceiptGuid = source.ReceiptGuid;
                }
                catch (OperationCanceledException ex)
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
                return destination;
            }

            /// <summary>
            /// Business to row. Copies only CustomerGuid and ReceiptGuid. A null source gives null,
            /// and a supplied destination is reused.
            /// </summary>
            public async Task<CustomerReceiptRelation> MapAsync(string contextGuid, CustomerReceiptRelationBusiness source, CustomerReceiptRelation destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination is null)
                    {
                        destination = new CustomerReceiptRelation();
                    }
                    destination.CustomerGuid = source.CustomerGuid;
                    destination.ReceiptGuid = source.ReceiptGuid;

                }
                catch (OperationCanceledException ex)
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
                return destination;
            }

            public async Task<List<CustomerReceiptRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<CustomerReceiptRelation> source, List<CustomerReceiptRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            

            public async Task<List<CustomerReceiptRelation>> MapListAsync(string contextGuid, IEnumerable<CustomerReceiptRelationBusiness> source, List<CustomerReceiptRelation> destination = null, string tranName = "", CancellationToken token = default)
            {
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
        #endregion Helper
    }

}
