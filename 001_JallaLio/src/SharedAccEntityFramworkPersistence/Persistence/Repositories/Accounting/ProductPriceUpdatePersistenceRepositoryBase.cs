/*
 * Provides the shared base for the product price update repository. A nested mapper copies the
 * same six stored fields between the business object and the database entity in both directions.
 * The base exposes that single mapper instance as both MapToDatabase and MapFromDatabase.
 * GetAllModelAsync reads the price updates of one product straight into flat models, pulling the
 * product code and name through the Product navigation in the same query. Dispose clears the
 * mapper, so the mapping properties return null once the repository is disposed, and batch
 * insertion is left abstract.
 */
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting
{
    internal abstract class ProductPriceUpdatePersistenceRepositoryBase : PersistenceRepository<ProductPriceUpdateBusiness, Entities.Accounting.ProductPriceUpdate>,
        IProductPriceUpdateRepository
    {
        // Written by the repository that derives from this base.
        public abstract System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> InsertBatchAsync(System.Threading.CancellationToken token, string tranName);
        /// <summary>
        /// Stateless converter that implements both mapping directions. The single-item methods do
        /// the field copying, and the list methods delegate to MapperUtilities, passing this
        /// instance as the item mapper.
        /// </summary>
        private class mapper : IItemAsyncMapper<ProductPriceUpdateBusiness, Entities.Accounting.ProductPriceUpdate>,
            IItemAsyncMapper<Entities.Accounting.ProductPriceUpdate, ProductPriceUpdateBusiness>
        {
            #region Metody

            public Task<Entities.Accounting.ProductPriceUpdate> MapAsync(string contextGuid, ProductPriceUpdateBusiness source, Entities.Accounting.ProductPriceUpdate destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source gives a null result rather than an empty entity, even when the
                    // caller supplied a destination; that caller-owned object is left untouched.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // When an existing entity is passed in, its fields are overwritten in place
                    // instead of a new object being created.
                    if (destination == null)
                        destination = new Entities.Accounting.ProductPriceUpdate();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ProductGuid = source.ProductGuid;
                    destination.DateM = source.DateM;
                    destination.Status = source.Status;
                    destination.RegularPrice = source.RegularPrice;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Errors whose message contains either of these two texts are turned into
                    // OperationCanceledException without being logged, so callers see them as a
                    // cancellation. Any other error is logged and rethrown unchanged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<ProductPriceUpdateBusiness> MapAsync(string contextGuid, Entities.Accounting.ProductPriceUpdate source, ProductPriceUpdateBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new ProductPriceUpdateBusiness(contextGuid);
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.ProductGuid = source.ProductGuid;
                    destination.DateM = source.DateM;
                    destination.Status = source.Status;
                    destination.RegularPrice = source.RegularPrice;

                    // This is assigned after the field copies and also on a supplied destination,
                    // so the result always carries the contextGuid passed to this call.
                    destination.ContextGuid = contextGuid;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }

            public Task<List<Entities.Accounting.ProductPriceUpdate>> MapListAsync(string contextGuid, IEnumerable<ProductPriceUpdateBusiness> source, List<Entities.Accounting.ProductPriceUpdate> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                // Forwards the source, context, optional destination list and transaction name
                // together with this mapper. The cancellation token is not forwarded.
                return MapperUtilities.MapListAsync<ProductPriceUpdateBusiness, Entities.Accounting.ProductPriceUpdate>(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<ProductPriceUpdateBusiness>> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.ProductPriceUpdate> source, List<ProductPriceUpdateBusiness> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<Entities.Accounting.ProductPriceUpdate, ProductPriceUpdateBusiness>(source, contextGuid, this, destination, tranName, 20);
            }

            #endregion Metody
        }

        #region Konštruktory

        internal ProductPriceUpdatePersistenceRepositoryBase(JallaLio.ContextHolder db) : base(db)
        {
        }

        #endregion Konštruktory

        #region Vlastnosti

        public override IItemAsyncMapper<Entities.Accounting.ProductPriceUpdate, ProductPriceUpdateBusiness> MapFromDatabase => this.Mapper;

        public override IItemAsyncMapper<ProductPriceUpdateBusiness, Entities.Accounting.ProductPriceUpdate> MapToDatabase => this.Mapper;

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// One instance serves both directions. Dispose sets it to null, after which
        /// MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public override bool HasStatus => false;

        public override bool HasModified => true;

        #endregion Vlastnosti

        #region Metody

        public override void Dispose()
        {
            try
            {
                // Repeated calls return here, so the rest of disposal runs at most once. The flag
                // is set before base.Dispose, so it stays set even if that call fails.
                if (this.IsDisposed)
                    return;

                this.IsDisposed = true;
                this.Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // Failures during disposal are logged and not rethrown.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        public async Task<System.Collections.Generic.IEnumerable<ProductPriceUpdateModel>> GetAllModelAsync(Guid productGuid, CancellationToken token, string tranName)
        {
            // The context is disposed in finally only when tranName is null or empty. A context
            // fetched under a transaction name is left open.
            var db = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000);

            try
            {
                // The projection is translated into the database query and reads IdProduct and
                // Name through the Product navigation, so no business mapping or separate product
                // lookup is needed. A productGuid with no updates gives an empty list.
                var lst = await db.ProductPriceUpdate.Where(q => q.ProductGuid == productGuid).Select(q => new ProductPriceUpdateModel
                {
                    DateM = q.DateM,
                    Guid = q.Guid,
                    ProductGuid = q.ProductGuid,
                    RegularPrice = q.RegularPrice,
                    ProductCode = q.Product.IdProduct,
                    ProductName = q.Product.Name
                }).ToListAsync(token);

                return lst;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Uses the same message-based conversion to cancellation as the mapper; other
                // errors are logged and rethrown.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }

        #endregion Metody
    }
}
