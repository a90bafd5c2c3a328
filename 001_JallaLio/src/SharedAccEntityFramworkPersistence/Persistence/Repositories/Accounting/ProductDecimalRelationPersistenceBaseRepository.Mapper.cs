/*
 * Converts product/decimal relation records between the persistence entity and the business object
 * in both directions, using a private mapper nested in the abstract repository. Each MapAsync
 * copies ProductGuid, DecimalGuid and Amount, either into a new object or into the destination the
 * caller passes, and returns the result as an already completed task. Both directions handle
 * failures the same way: cancellations pass through, a matching cancellation message becomes a
 * cancellation exception, and any other error is logged before it is rethrown.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Enums;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using System;
using System.Linq;

using System.Threading.Tasks;

 
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting
{    
    internal abstract class ProductDecimalRelationPersistenceBaseRepository : JallaLio.Persistence.PersistenceNoGuidRepository<ProductDecimalRelationBusiness, ProductDecimalRelation>, IProductDecimalRelationRepository
    {
        #region Class Mapper 
        /// <summary>
        /// Implementing both IItemAsyncMapper interfaces lets one instance serve reads and writes,
        /// and the two MapAsync overloads are told apart by their parameter types.
        /// </summary>
        private class mapper : IItemAsyncMapper<ProductDecimalRelationBusiness, ProductDecimalRelation>, IItemAsyncMapper<ProductDecimalRelation, ProductDecimalRelationBusiness>
        {            
            /// <summary>
            /// Entity to business direction. The business object gets contextGuid both in its
            /// constructor and by assignment, so a destination the caller reuses is also moved to
            /// the caller's context.
            /// </summary>
            public Task<ProductDecimalRelationBusiness> MapAsync(string contextGuid, ProductDecimalRelation source, ProductDecimalRelationBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
            {
                try
                {
                    // A null source gives a completed task holding null rather than an exception.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new ProductDecimalRelationBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.ProductGuid = source.ProductGuid;
                    destination.DecimalGuid = source.DecimalGuid;
	                destination.Amount = source.Amount;
	            }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Contains is ordinal and case-sensitive, so only that exact wording becomes a
                    // cancellation: "Task failed: Operation cancelled by user." matches, but
                    // "operation cancelled by user." does not.
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    // The error is logged before the rethrow, and the bare throw keeps the
                    // original stack trace.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Business to entity direction. Only the three relation fields are written, so any
            /// other members of an entity passed in keep their current values.
            /// </summary>
            public Task<ProductDecimalRelation> MapAsync(string contextGuid, ProductDecimalRelationBusiness source, ProductDecimalRelation destination = null, string tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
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
                        destination = new ProductDecimalRelation();
                    }
                    destination.ProductGuid = source.ProductGuid;
                    destination.DecimalGuid = source.DecimalGuid;
	                destination.Amount = source.Amount;
	            }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }       
        }
        #endregion
    }
}
