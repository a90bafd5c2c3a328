/*
 * Turns a business entry for a selected product group detail into its persistence entity, using a
 * private mapper nested in the master repository. Besides copying Guid, Modified and MasterGuid,
 * it takes GroupGuid from a method call on the source and stores a null Description as an empty
 * string. Cancellations pass through, a matching cancellation message becomes one, and other
 * errors are logged and rethrown.
 */
using EntityCache.Business.Accounting.Selection.ProductGroup;
using EntityCache.Core.Repository.Accounting.Selection.ProductGroup;
using PacketParser.Entities;
using PacketParser.Entities.Enums;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Selection.ProductGroup;
using System;
using System.Linq;

using System.Threading.Tasks;

 
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Selection.ProductGroup
{    
    internal class PrdGroupSelectedDetListPersistenceRepository : JallaLio.Persistence.PersistenceMasterRepository<PrdGroupSelectedDetListBusiness, ProductGroupSelectedDetails>, IPrdGroupSelectedDetListRepository
    {
        #region Class Mapper 
        private class mapper : IItemAsyncMapper<PrdGroupSelectedDetListBusiness, ProductGroupSelectedDetails>, IItemAsyncMapper<ProductGroupSelectedDetails, PrdGroupSelectedDetListBusiness>
        {            
            public Task<ProductGroupSelectedDetails> MapAsync(string contextGuid, PrdGroupSelectedDetListBusiness source, ProductGroupSelectedDetails destination = null, string tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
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
                        destination = new ProductGroupSelectedDetails();
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    // GroupGuid is read through GetGroupGuid() on the source rather than a plain
                    // property, so whatever that method returns is what gets stored.
                    destination.GroupGuid = source.GetGroupGuid();
                    destination.MasterGuid = source.MasterGuid;
                    // A null Description is stored as "": null becomes "", while "note" stays
                    // "note", so the entity never receives null here.
                    destination.Description = source.Description ?? "";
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
                // This line is reached only on success, and the result is wrapped in a completed
                // task because no work is awaited.
                return Task.FromResult(destination);
            }

           
        }
        #endregion
    }
}
