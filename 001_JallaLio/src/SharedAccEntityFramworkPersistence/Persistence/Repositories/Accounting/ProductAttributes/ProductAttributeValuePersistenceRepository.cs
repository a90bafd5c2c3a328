/*
 * Repository for product attribute values, built on PersistenceMasterRepository, which receives
 * its conversions through the MapFromDatabase and MapToDatabase properties. Both properties return
 * one private Mapper instance that copies six fields between the entity and the business object in
 * either direction. Dispose is guarded by IsDisposed, so a second call returns at once, and it
 * clears the mapper before disposing the base. Mapping errors whose message signals cancellation
 * or a closed connection become OperationCanceledException; other errors are logged and rethrown.
 */
using JallaLio;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.ProductAttrebutes;
using EntityCache.Core.Repository.Accounting.ProductAttributes;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.ProductAttributes
{
    internal class ProductAttributeValuePersistenceRepository : PersistenceMasterRepository<ProductAttributeValueBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes.ProductAttributeValue>, IProductAttributeValueRepository, IDisposable
    {
        #region IsDisposed
        /// <summary>
        /// Set by Dispose and never reset; once true, the mapper has been cleared and both mapping
        /// properties return null.
        /// </summary>
        public bool IsDisposed { get; private set; }
        #endregion
        #region MapFromDatabase
        /// <summary>
        /// Returns the same Mapper object as MapToDatabase, seen through its database-to-business
        /// interface.
        /// </summary>
        public override IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes.ProductAttributeValue, ProductAttributeValueBusiness> MapFromDatabase => mapper;
        #endregion
        #region MapToDatabase
        public override IItemAsyncMapper<ProductAttributeValueBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes.ProductAttributeValue> MapToDatabase => mapper;
        /// <summary>
        /// Created with each repository instance and set to null by Dispose.
        /// </summary>
        private Mapper mapper { get; set; } = new Mapper();
        #endregion
        /// <summary>
        /// Passes the context holder to the base repository; this class keeps no other state.
        /// </summary>
        public ProductAttributeValuePersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {

        }

        #region Dispose
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                // The flag is set before any cleanup, so a later call returns at the guard even if
                // base.Dispose throws.
                IsDisposed = true;
                mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Failures during disposal are logged and not rethrown.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion

        /// <summary>
        /// Nested and private so only this repository creates it; it implements both directions,
        /// and overload resolution picks one from the source type.
        /// </summary>
        private class Mapper : IItemAsyncMapper<ProductAttributeValueBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes.ProductAttributeValue>, IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes.ProductAttributeValue, ProductAttributeValueBusiness>
        {
            public async Task<SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes.ProductAttributeValue> MapAsync(string contextGuid, ProductAttributeValueBusiness source, SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes.ProductAttributeValue destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source returns null, even when a destination was supplied.
                    if (source == null)
                    {
                        destination = null;
                        return await Task.FromResult(destination);
                    }

                    // A caller-supplied entity is filled in place; otherwise a new one is created.
                    if (destination == null)
                        destination = new SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes.ProductAttributeValue();

                    destination.Guid = source.Guid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Slug = source.Slug;

                    return await Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // The two message texts are matched with ordinal, case-sensitive Contains. A
                    // match throws a fresh OperationCanceledException without logging, so a closed
                    // connection looks like cancellation to callers. Example: an exception with
                    // the message "Invalid operation. The connection is closed." surfaces as
                    // OperationCanceledException; the original exception is not kept.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    // Any other error is logged and then rethrown with throw;, which keeps the
                    // original stack trace.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public async Task<ProductAttributeValueBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes.ProductAttributeValue source, 
                ProductAttributeValueBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return await Task.FromResult(destination);
                    }

                    // A new business object is bound to contextGuid from the start.
                    if (destination == null)
                        destination = new ProductAttributeValueBusiness(contextGuid);

                    // Assigned even on a reused destination so it follows this call's contextGuid.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Slug = source.Slug;

                    return await Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Same conversion of cancellation-like messages as the business-to-entity
                    // direction.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Business-to-entity list mapping, delegated to MapperUtilities with this mapper, the
            /// caller's destination list and tranName.
            /// </summary>
            public async Task<List<SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes.ProductAttributeValue>> MapListAsync(string contextGuid, IEnumerable<ProductAttributeValueBusiness> source, List<SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes.ProductAttributeValue> destination = null, 
                string tranName = "", CancellationToken token = default)
            {
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// Entity-to-business list mapping through the same utility.
            /// </summary>
            public async Task<List<ProductAttributeValueBusiness>> MapListAsync(string contextGuid, IEnumerable<SharedAccEntityFramworkPersistence.Entities.Accounting.ProductAttributes.ProductAttributeValue> source, List<ProductAttributeValueBusiness> destination = null, 
                string tranName = "", CancellationToken token = default)
            {
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
