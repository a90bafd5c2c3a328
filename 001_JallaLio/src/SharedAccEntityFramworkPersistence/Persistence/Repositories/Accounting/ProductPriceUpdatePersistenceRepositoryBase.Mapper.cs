/*
 * Copies product price update records between the persistence entity and the business object,
 * using a private mapper nested in the abstract repository base. Both MapAsync overloads transfer
 * Guid, Modified, ProductGuid, DateM, Status and RegularPrice, fill a new object when no
 * destination is given, and return a completed task because nothing is awaited. Both directions
 * treat errors alike: cancellations propagate, a known cancellation message is converted into one,
 * and the rest are logged and rethrown.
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
    internal abstract class ProductPriceUpdatePersistenceRepositoryBase : JallaLio.Persistence.PersistenceRepository<ProductPriceUpdateBusiness, ProductPriceUpdate>, IProductPriceUpdateRepository
    {
        #region Class Mapper 
        /// <summary>
        /// One class implements both mapping directions, so the repository can use the same
        /// instance to read and to write.
        /// </summary>
        private class mapper : IItemAsyncMapper<ProductPriceUpdateBusiness, ProductPriceUpdate>, IItemAsyncMapper<ProductPriceUpdate, ProductPriceUpdateBusiness>
        {            
            /// <summary>
            /// Business to entity direction. An existing destination is overwritten field by field,
            /// and fields outside the six copied ones stay untouched.
            /// </summary>
            public Task<ProductPriceUpdate> MapAsync(string contextGuid, ProductPriceUpdateBusiness source, ProductPriceUpdate destination = null, string tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
            {
                try
                {
                    // A null input gives a completed task with null output, so callers must check
                    // the result.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new ProductPriceUpdate();
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ProductGuid = source.ProductGuid;
	                destination.DateM = source.DateM;
	                destination.Status = source.Status;
	                destination.RegularPrice = source.RegularPrice;
	            }
                catch (OperationCanceledException)
                {
                    // This catch must come before the general one, because C# rejects a specific
                    // catch placed after a catch of Exception. It lets genuine cancellations pass
                    // through untouched.
                    throw;
                }
                catch (Exception ex)
                {
                    // The new OperationCanceledException carries none of the original message or
                    // stack, so only the fact of cancellation reaches the caller.
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<ProductPriceUpdateBusiness> MapAsync(string contextGuid, ProductPriceUpdate source, ProductPriceUpdateBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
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
                        // A new business object receives contextGuid through its constructor.
                        destination = new ProductPriceUpdateBusiness(contextGuid);
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ProductGuid = source.ProductGuid;
	                destination.DateM = source.DateM;
	                destination.Status = source.Status;
	                destination.RegularPrice = source.RegularPrice;

                    // This is assigned after the copies, so a destination passed in by the caller
                    // also ends up tied to this contextGuid.
                    destination.ContextGuid = contextGuid;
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
