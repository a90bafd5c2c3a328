/*
 * Stores rows that link a ProductGuid to a DecimalGuid with an Amount, with that pair acting as
 * the row's key. A private mapper copies those three fields between the business object and the
 * database entity, in both directions. SaveAsync maps one item and hands it to AddOrUpdateAsync on
 * the context bound to the named transaction. SaveRangeAsync repeats that for each item and merges
 * the results. RemoveRangeAsync marks every row of the ProductPrices set for deletion. After
 * Dispose the mapper reference is cleared, so both mapping properties return null.
 */
using JallaLio;
using JallaLio.Persistence;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting
{
    internal abstract class ProductDecimalRelationPersistenceBaseRepository : PersistenceNoGuidRepository<ProductDecimalRelationBusiness, ProductDecimalRelation>, IProductDecimalRelationRepository
    {
        #region Properties

        /// <summary>
        /// Set on the first Dispose call so that later calls return at once and base.Dispose runs
        /// at most once.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// Both directions are served by the same mapper instance, because it implements both
        /// mapper interfaces.
        /// </summary>
        public override IItemAsyncMapper<ProductDecimalRelation, ProductDecimalRelationBusiness> MapFromDatabase { get { return this.Mapper; } }
        public override IItemAsyncMapper<ProductDecimalRelationBusiness, ProductDecimalRelation> MapToDatabase { get { return this.Mapper; } }
        private mapper Mapper { get; set; } = new ProductDecimalRelationPersistenceBaseRepository.mapper();

        #endregion

        #region Constructor

        public ProductDecimalRelationPersistenceBaseRepository(ContextHolder db) : base(db)
        {


        }

        #endregion

        #region Methods
        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                // From here on MapFromDatabase and MapToDatabase return null, so any mapping after
                // disposal gets no mapper.
                this.Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors raised while disposing are logged here and not rethrown to the caller.
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Upserts the relation on its key pair (product, currency) within the named transaction.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ProductDecimalRelationBusiness item, CancellationToken token, string tranName)
        {
            // A null or empty name is rejected before any context is fetched.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            // The direct cast throws InvalidCastException if the transaction's context is not an
            // Acc_ModelContext.
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            // A null destination is passed, so each save builds a fresh entity. The entity never
            // receives ContextGuid.
            var model = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
            // The two key columns are passed alongside the entity, and the result comes back to
            // the caller unchanged.
            return await context.AddOrUpdateAsync(model, model.ProductGuid, model.DecimalGuid).ConfigureAwait(false);
        }
        
        /// <summary>
        /// A null collection counts as empty and null items are skipped. Items are saved one after
        /// another and each result is merged into ret. An empty tranName throws only if at least
        /// one non-null item reaches SaveAsync; an empty list returns an empty result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ProductDecimalRelationBusiness> items, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            foreach (var item in items ?? Enumerable.Empty<ProductDecimalRelationBusiness>())
                if (item != null) ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
            return ret;
        }
        
        /// <summary>
        /// Takes no filter, so it targets every row in the ProductPrices set of the transaction's
        /// context.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");

            using (var monitor = new JaegerMonitor("RemoveRangeAsync"))
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    var context = await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    // The as cast gives null for any other context type. The next query then
                    // throws NullReferenceException, which the general catch records in ret.
                    Acc_ModelContext dbcontext = (context as Acc_ModelContext);

                    // All rows are loaded into memory before removal. The token is honoured only
                    // by this query.
                    List<ProductDecimalRelation> LogItemsDB = await dbcontext.ProductPrices.ToListAsync(token).ConfigureAwait(false);
                    if (LogItemsDB != null && LogItemsDB.Any())
                    {
                        // RemoveRange only marks the loaded entities as deleted; they leave the
                        // database when that context is later saved.
                        dbcontext.ProductPrices.RemoveRange(LogItemsDB);
                    }
                }
                catch (ThreadAbortException)
                {
                    // Rethrown so that a thread abort is not turned into a returned error.
                    throw;
                }
                catch (Exception ex)
                {
                    // Any other failure, including cancellation of the query, is logged and
                    // returned inside ret instead of being thrown.
                    WebErrorLog.Instance.StartLog(ex);

                    ret.AddReturnedValue(ex);
                }
                
                return ret;
            }
        }

        #endregion

        /// <summary>
        /// Holds no state, so one instance can serve every call in both directions.
        /// </summary>
        private class mapper : IItemAsyncMapper<ProductDecimalRelationBusiness, ProductDecimalRelation>,
                                       IItemAsyncMapper<ProductDecimalRelation, ProductDecimalRelationBusiness>
        {
            public Task<ProductDecimalRelationBusiness> MapAsync(string contextGuid, ProductDecimalRelation source, ProductDecimalRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {


                    // A null source gives a null result rather than an empty object.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new ProductDecimalRelationBusiness(contextGuid);

                    // ContextGuid is overwritten even when the caller passes in a destination that
                    // already carries a different one.
                    destination.ContextGuid = contextGuid;
                    destination.ProductGuid = source.ProductGuid;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.Amount = source.Amount;



                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Two specific message texts are turned into OperationCanceledException. Every
                    // other error is logged and rethrown unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            /// <summary>
            /// Copies only the key pair and Amount. A destination passed in keeps all its other
            /// values.
            /// </summary>
            public Task<ProductDecimalRelation> MapAsync(string contextGuid, ProductDecimalRelationBusiness source, ProductDecimalRelation destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {


                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new ProductDecimalRelation();

                    destination.ProductGuid = source.ProductGuid;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.Amount = source.Amount;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }

            public Task<List<ProductDecimalRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductDecimalRelation> source, List<ProductDecimalRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Delegates to the list extension with this mapper. The token is not forwarded.
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<ProductDecimalRelation>> MapListAsync(string contextGuid, IEnumerable<ProductDecimalRelationBusiness> source, List<ProductDecimalRelation> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Same delegation for the entity direction. The token is again not forwarded.
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
    }
}
