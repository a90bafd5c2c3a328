/*
 * Persists product attribute values through a master repository, converting between the database
 * ProductAttributeValue entity and ProductAttributeValueBusiness with a private nested mapper.
 * That mapper copies Guid, Modified, Name and Status in each direction. Both MapAsync methods log
 * and then rethrow, so a mapping failure reaches whoever called them. Dispose marks the repository
 * as disposed and clears the mapper, after which the two mapping properties return null.
 */
using JallaLio;
using JallaLio.Persistence;
using EntityCache;
using EntityCache.Business.Accounting.ProductAttrebutes;
using EntityCache.Core.Repository.Accounting.ProductAttributes;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Company;
using SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.ProductAttributes
{
    internal class ProductAttributeValuePersistenceRepository :
       PersistenceMasterRepository<ProductAttributeValueBusiness, ProductAttributeValue>
     , IProductAttributeValueRepository
    {

        /// <summary>
        /// One instance serves both mapping directions; Dispose sets it to null.
        /// </summary>
        private Mapper mapper { get; set; } = new Mapper();
        public override IItemAsyncMapper<ProductAttributeValue, ProductAttributeValueBusiness> MapFromDatabase => mapper;
        public override IItemAsyncMapper<ProductAttributeValueBusiness, ProductAttributeValue> MapToDatabase => mapper;
        /// <summary>
        /// Public so callers can check disposal; only Dispose sets it.
        /// </summary>
        public bool IsDisposed { get; private set; }

        public ProductAttributeValuePersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {
        }
        public override void Dispose()
        {
            try
            {
                // A second call returns here, so base.Dispose runs at most once.
                if (IsDisposed)
                    return;

                IsDisposed = true;
                mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Disposal errors are logged and not rethrown, unlike mapping errors.
                Log.Error(ex, "");
            }
        }



        #region class_Mapper
        private class Mapper :
          IItemAsyncMapper<ProductAttributeValueBusiness, ProductAttributeValue>
        , IItemAsyncMapper<ProductAttributeValue, ProductAttributeValueBusiness>
        {
            public Task<ProductAttributeValue> MapAsync(
                string contextGuid, ProductAttributeValueBusiness source,
                 ProductAttributeValue destination = null,
                string tranName = "",
                CancellationToken token = default)
            {
                try
                {
                    // A null source gives a null result, even when a destination was passed in.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A caller-supplied entity is updated in place; otherwise a new one is
                    // created.
                    if (destination == null)
                        destination = new ProductAttributeValue();

                    // Only these four fields are copied; the entity keeps no context.
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Status = source.Status;


                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // The method is not async, so the rethrown exception comes out of the MapAsync
                    // call itself rather than as a faulted Task.
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<ProductAttributeValueBusiness> MapAsync(
                string contextGuid, ProductAttributeValue source,
                 ProductAttributeValueBusiness destination = null,
                string tranName = "",
                CancellationToken token = new CancellationToken())
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new ProductAttributeValueBusiness(contextGuid);
                    // Reassigned so that a reused business object takes the caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }

                return Task.FromResult(destination);
            }


            public Task<List<ProductAttributeValue>> MapListAsync(
                string contextGuid,
                IEnumerable<ProductAttributeValueBusiness> source,
                List<ProductAttributeValue> destination = null,
                string tranName = "",
                CancellationToken token = new CancellationToken())
            {
                // Each element goes through this instance's business-to-entity MapAsync, so an
                // item failure rethrows out of the list mapping as well.
                return MapperUtilities.MapListAsync<ProductAttributeValueBusiness, ProductAttributeValue>(
                      source, contextGuid, this, destination, tranName, (short)20);
            }

            public Task<List<ProductAttributeValueBusiness>> MapListAsync(
                string contextGuid, IEnumerable<ProductAttributeValue> source,
                List<ProductAttributeValueBusiness> destination = null, string tranName = "",
                CancellationToken token = new CancellationToken())
            {
                // The entity-to-business list mapping, built the same way with this instance as
                // the item mapper.
                return MapperUtilities.MapListAsync<ProductAttributeValue, ProductAttributeValueBusiness>(
                  source, contextGuid, this, destination, tranName, (short)20);
            }
        }
        #endregion class_Mapper
    }
}
