/*
 * Saves customer-to-group relation rows, which are keyed by the pair of CustomerGuid and GroupGuid
 * rather than by a single guid. SaveAsync requires a transaction name. It gets the database
 * context for that transaction and turns the business item into a row through the private mapper.
 * It then passes the row to AddOrUpdateAsync together with both guids. SaveRangeAsync calls
 * SaveAsync once per item and collects the results into one ReturnedSaveFuncInfo. One mapper
 * instance serves both mapping directions until Dispose clears it.
 */
using EntityCache.Business.Customers;
using EntityCache.Core.Repository.Customer;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using SharedAccEntityFramworkPersistence.Entities.Customer;
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Customer
{
    internal class CustomerGroupRelationPersistenceRepository : PersistenceNoGuidRepository<CustomerGroupRelationBusiness, CustomerGroupRelation>, ICustomerGroupRelationRepository
    {
        /// <summary>
        /// Set only by this class's Dispose. The IsDisposed property below hides the base member
        /// with `new`, so code that holds the repository as its base type reads only the base
        /// value.
        /// </summary>
        private bool _isDisposed = false;
        public new bool IsDisposed
        {
            // Reports disposed when either this class or the base has been disposed.
            get{return _isDisposed || base.IsDisposed;}
        }
        /// <summary>
        /// The same mapper instance is returned for both directions. After Dispose, both properties
        /// return null.
        /// </summary>
        public override IItemAsyncMapper<CustomerGroupRelation, CustomerGroupRelationBusiness> MapFromDatabase { get { return Mapper; } }
        public override IItemAsyncMapper<CustomerGroupRelationBusiness, CustomerGroupRelation> MapToDatabase { get { return Mapper; } }
        private mapper Mapper { get; set; } = new mapper();

        public CustomerGroupRelationPersistenceRepository(ContextHolder db) : base(db) { }
        public override void Dispose()
        {
            try
            {
                // A repeated call returns here, so base.Dispose is reached at most once through
                // this override.
                if (_isDisposed) return;

                _isDisposed = true;
                // From this point on, MapFromDatabase and MapToDatabase return null.
                Mapper = null;

                base.Dispose();
            }
            catch (System.Exception ex)
            {
                // Exceptions thrown during disposal are logged and swallowed, so this override
                // does not pass them on.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(CustomerGroupRelationBusiness item
            , CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            // This check sits outside the try, so the exception is thrown without being logged. An
            // empty string also raises ArgumentNullException.
            if (string.IsNullOrEmpty(tranName)) { throw new System.ArgumentNullException(nameof(tranName)); }
            try
            {

                // The context is owned by the named transaction. This method neither disposes it
                // nor commits it.
                Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                //---------------------------------
                CustomerGroupRelation dbResource = await MapToDatabase.MapAsync(item.ContextGuid, item, token: token, tranName: tranName).ConfigureAwait(false);
                // CustomerGuid and GroupGuid are passed as the key values for the row. The result
                // is added to ret.
                ret.AddReturnedValue(await context.AddOrUpdateAsync(dbResource, dbResource.CustomerGuid, dbResource.GroupGuid).ConfigureAwait(false));


            }
            catch (System.OperationCanceledException)
            { throw; }
            catch (System.Exception ex)
            {
                // The error is logged and recorded on ret, but the rethrow discards ret, so the
                // caller sees only the exception.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
                throw;
            }
            // Reached only when the save did not throw.
            return ret;
        }
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<CustomerGroupRelationBusiness> items
            , CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // Checked before the loop, so a missing transaction name throws even when items is
            // empty.
            if (string.IsNullOrEmpty(tranName)) { throw new System.ArgumentNullException(nameof(tranName)); }
            try
            {
                foreach (var item in items)
                {
                    // Null entries are skipped without adding anything to the result.
                    if (item == null) continue;
                    // SaveAsync rethrows its errors, so the first failure ends the loop while rows
                    // queued earlier remain in the context. A cancellation is recorded with
                    // AddErrorTokenIsCancelled instead of being thrown.
                    ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
                }
            }
            catch (System.OperationCanceledException)
            { ret.AddErrorTokenIsCancelled(); }
            catch (System.Exception ex)
            {
                // Unlike SaveAsync, this method logs the error, records it on ret and returns
                // normally instead of throwing.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
        //---------------------------------------------------------------
        private class mapper : IItemAsyncMapper<CustomerGroupRelationBusiness, CustomerGroupRelation>, IItemAsyncMapper<CustomerGroupRelation, CustomerGroupRelationBusiness>
        {
            /// <summary>
            /// Business-to-database direction. Only CustomerGuid, GroupGuid and Ordinal are copied.
            /// contextGuid, tranName and token are not used, and a null source gives a null result.
            /// </summary>
            public Task<CustomerGroupRelation> MapAsync(string contextGuid, CustomerGroupRelationBusiness source, CustomerGroupRelation destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    //---------------
                    if (destination == null) destination = new CustomerGroupRelation();
                    //---------------
                    destination.CustomerGuid = source.CustomerGuid;
                    destination.GroupGuid = source.GroupGuid;
                    destination.Ordinal = source.Ordinal;
                    //--------------------
                    return Task.FromResult(destination);

                }
                catch (System.OperationCanceledException)
                { throw; }
                catch (System.Exception ex)
                {
                    // An exception whose message contains either text is rethrown as
                    // OperationCanceledException, so callers treat it as a cancellation. Any other
                    // exception is logged and rethrown unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    { throw new System.OperationCanceledException(); }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// Database-to-business direction. When no destination is supplied, a new business
            /// object is built with contextGuid. ContextGuid is also overwritten on a destination
            /// that was passed in.
            /// </summary>
            public Task<CustomerGroupRelationBusiness> MapAsync(string contextGuid, CustomerGroupRelation source, CustomerGroupRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    //---------------
                    if (destination == null) destination = new CustomerGroupRelationBusiness(contextGuid);
                    //--------------------
                    destination.ContextGuid = contextGuid;
                    destination.CustomerGuid = source.CustomerGuid;
                    destination.GroupGuid = source.GroupGuid;
                    destination.Ordinal = source.Ordinal;
                    //--------------------
                    return Task.FromResult(destination);

                }
                catch (System.OperationCanceledException)
                { throw; }
                catch (System.Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    { throw new System.OperationCanceledException(); }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// List mapping is delegated to MapperUtilities, passing this mapper for the item
            /// conversions. The token is not forwarded.
            /// </summary>
            public Task<List<CustomerGroupRelation>> MapListAsync(string contextGuid, IEnumerable<CustomerGroupRelationBusiness> source, List<CustomerGroupRelation> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            /// <summary>
            /// Same delegation in the opposite direction. The token is not forwarded here either.
            /// </summary>
            public Task<List<CustomerGroupRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<CustomerGroupRelation> source, List<CustomerGroupRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
