/*
 * Reads and writes product price relation rows through an Entity Framework context and converts
 * them to and from business objects with a nested two-way mapper. Each method gets its context
 * from the holder by transaction name with a 60000 argument. The read and count methods dispose
 * that context in their finally block only when no transaction name was given. GetAllModelAsync
 * builds one price model per active, non-default price level and fills in any prices already
 * stored for the product. The list SaveAsync replaces a product's whole price set by removing rows
 * missing from the list and upserting the rest.
 */
using JallaLio.Entities;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Products;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Products
{
    /// <summary>
    /// Price relation repository built on the synchronous persistence base; dbContext and
    /// ContextGuid, used by every method below, are not declared in this class and so come from the
    /// base.
    /// </summary>
    internal class ProductPriceRelationPersistenceRepository : JallaLio.Persistence.PersistenceSyncRepository<EntityCache.Business.Products.ProductPriceRelationBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Products.ProductPriceRelation>, EntityCache.Core.Repository.IProductPriceRelationRepository
    {

        #region Properties

        public override bool HasStatus => true;

        public override bool HasModified => true;


        /// <summary>
        /// Set once by Dispose and checked there so that repeated Dispose calls do nothing.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// One mapper instance serves both directions; Dispose sets it to null, after which
        /// MapFromDatabase and MapToDatabase also return null.
        /// </summary>
        private mapper Mapper { get; set; } = new();

        /// <summary>
        /// Both mapper properties return the same object, because the nested class implements the
        /// item mapper interface in both directions.
        /// </summary>
        public override IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Accounting.Products.ProductPriceRelation, EntityCache.Business.Products.ProductPriceRelationBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<EntityCache.Business.Products.ProductPriceRelationBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Products.ProductPriceRelation> MapToDatabase => Mapper;

        #endregion

        #region Constructor

        public ProductPriceRelationPersistenceRepository(JallaLio.ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// The flag is set before the mapper and base are released, so a second call returns at
        /// once even if base.Dispose threw the first time; exceptions are logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ee)
            {
                WebErrorLog.Instance.StartLog(ee);
            }
        }

        #endregion

        /// <summary>
        /// Starts from price levels rather than stored relations: every active, non-default level
        /// that passes the filter yields one model for filter.ProductGuid. Levels with a stored
        /// relation carry its Guid and prices, and the rest get a new Guid with default prices.
        /// Returns null when no level matches.
        /// </summary>
        public async Task<IEnumerable<ProductPriceRelationModel>> GetAllModelAsync(ProductPriceRelationFilter filter, CancellationToken token, string tranName)
        {
            // With a transaction name this is that transaction's shared context, which is why the
            // finally block leaves it open.
            Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            try
            {
                // Only levels with Status true and IsDefault false are offered; the default level
                // never appears in the result.
                var q = dbcontext.ProductPriceLevel.Where(q => q.Status && !q.IsDefault);

                if (filter?.Type != null)
                {
                    // Both sides are cast to int, so the level type and the filter type match by
                    // numeric value.
                    q = q?.Where(q => (int)q.Type == (int)filter.Type.Value);
                }

                // A null or empty PriceLevelGuid skips this filter, so all matching levels are
                // returned.
                if ((filter?.PriceLevelGuid ?? Guid.Empty) != Guid.Empty)
                {
                    q = q?.Where(q => q.Guid == filter.PriceLevelGuid.Value);
                }

                // Any runs a database query; when nothing matches, the caller gets null rather
                // than an empty sequence.
                if (q == null || !q.Any()) return null;

                // Every model gets the same ProductGuid from the filter, and the level's own Guid
                // becomes the model's PriceLevelGuid.
                var item = q.Select(q => new ProductPriceRelationModel()
                {
                    ProductGuid = filter.ProductGuid.GetValueOrDefault(),
                    PriceLevelGuid = q.Guid,
                    Ordinal = q.Ordinal,
                    PriceLevelName = q.Name,
                    Type = q.Type,
                    Status = q.Status,
                    DiscountCoefficient = q.DiscountCoefficient,
                })?.ToList();

                // All stored relations for the product are loaded once and then matched to levels
                // in memory, rather than queried per level.
                var units = dbcontext.ProductPriceRelation.Where(q => q.ProductGuid == filter.ProductGuid)?.ToList();

                if (units != null && units.Any())
                {
                    foreach (var item2 in item)
                    {
                        if (item2 == null) continue;
                        // Matched on PriceLevelGuid; if a product has two rows for one level, only
                        // the first one found is used.
                        var _item = units?.FirstOrDefault(q => q.PriceLevelGuid == item2.PriceLevelGuid);
                        if (_item != null)
                        {
                            // Taking the stored Guid means a later save of this model updates the
                            // existing row instead of adding a new one.
                            item2.Guid = _item.Guid;
                            item2.Price = _item.Price;
                            item2.Profit = _item.Profit;
                            item2.KasrRial = _item.KasrRial;
                            item2.Quantity = _item.Quantity;
                        }
                    }
                }

                foreach (var item3 in item)
                {
                    // Levels with no stored relation still have an empty Guid at this point.
                    if (item3 != null && item3.Guid == Guid.Empty)
                    {
                        // A fresh Guid lets the model be saved as a new row; for example, with
                        // levels L1 and L2 and only L1 stored, L2 gets a new Guid and zero prices.
                        item3.Guid = Guid.NewGuid();
                    }
                }
                // Sorted by the level's Ordinal, not by price or name.
                return item?.OrderBy(q => q.Ordinal);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ee)
            {
                // Errors whose message reports a user cancel or a closed connection are raised as
                // OperationCanceledException, so callers see them as cancellations; other errors
                // are logged and rethrown.
                if (ee.Message.Contains("Operation cancelled by user.") || ee.Message.Contains("Invalid operation. The connection is closed.")) { throw new OperationCanceledException(); }
                WebErrorLog.Instance.StartLog(ee);
                throw;
            }
            finally
            {
                // Only a context opened without a transaction name belongs to this call and is
                // disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        /// <summary>
        /// Returns mapped business objects for the relations, narrowed by product and by product
        /// group; returns null when the table is empty or no row passes the filters.
        /// </summary>
        public async Task<IEnumerable<EntityCache.Business.Products.ProductPriceRelationBusiness>> GetAllAsync(ProductPriceRelationFilter filter, CancellationToken token, string tranName)
        {
            Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            List<EntityCache.Business.Products.ProductPriceRelationBusiness> res = null;
            try
            {

                var q = dbcontext.ProductPriceRelation.AsQueryable();
                // This check runs against the whole table before any filter, so an empty table
                // returns null at once.
                if (q == null || !q.Any()) return null;

                if ((filter?.ProductGuid ?? Guid.Empty) != Guid.Empty)
                {
                    // A null or empty ProductGuid leaves all products in the query.
                    q = q?.Where(q => q.ProductGuid == filter.ProductGuid);
                }

                if (filter?.ProductGroupGuidList?.Any() == true)
                {
                    // Keeps relations whose product belongs to at least one listed group; the
                    // Include and ThenInclude calls load the product and its group links along
                    // with each row.
                    q = q.Include(q => q.ProductItem).ThenInclude(q => q.ProductGroupRelations).Where(q => q.ProductItem.ProductGroupRelations.Any(r => filter.ProductGroupGuidList.Contains(r.GroupGuid)));
                }

                // Checked again after filtering so that no matches gives null instead of an empty
                // list.
                if (q == null || !q.Any()) return null;
                // ToList runs the query, and the mapper then converts each entity using this
                // repository's ContextGuid.
                res = await MapFromDatabase.MapListAsync(ContextGuid, q.ToList(), tranName: tranName, token: token);


            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ee)
            {
                if (ee.Message.Contains("Operation cancelled by user.") || ee.Message.Contains("Invalid operation. The connection is closed.")) { throw new OperationCanceledException(); }
                WebErrorLog.Instance.StartLog(ee);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
            return res;
        }

        #region Mapper

        /// <summary>
        /// Copies the same sixteen fields in each direction; a null source gives a null result and
        /// never a new object.
        /// </summary>
        private class mapper : IItemAsyncMapper<EntityCache.Business.Products.ProductPriceRelationBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Products.ProductPriceRelation>, IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Accounting.Products.ProductPriceRelation, EntityCache.Business.Products.ProductPriceRelationBusiness>
        {
            public Task<SharedAccEntityFramworkPersistence.Entities.Accounting.Products.ProductPriceRelation> MapAsync(string contextGuid, EntityCache.Business.Products.ProductPriceRelationBusiness source, SharedAccEntityFramworkPersistence.Entities.Accounting.Products.ProductPriceRelation destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination is overwritten field by field, so an existing entity
                    // instance can be updated in place.
                    if (destination == null)
                        destination = new SharedAccEntityFramworkPersistence.Entities.Accounting.Products.ProductPriceRelation();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Type = source.Type;
                    destination.ProductGuid = source.ProductGuid;
                    destination.Price = source.Price;
                    destination.Quantity = source.Quantity;
                    destination.Profit = source.Profit;
                    destination.KasrRial = source.KasrRial;
                    destination.PriceLevelGuid = source.PriceLevelGuid;
                    destination.UnitGuid = source.UnitGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;

                    return Task.FromResult(destination);
                }
                catch (Exception ee)
                {
                    WebErrorLog.Instance.StartLog(ee);
                    throw;
                }
            }

            public Task<EntityCache.Business.Products.ProductPriceRelationBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Accounting.Products.ProductPriceRelation source, EntityCache.Business.Products.ProductPriceRelationBusiness destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A new business object gets the context Guid through its constructor.
                    if (destination == null)
                        destination = new EntityCache.Business.Products.ProductPriceRelationBusiness(contextGuid);
                    // Set even when a destination was passed in, so a reused business object
                    // always carries the caller's context Guid.
                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Type = source.Type;
                    destination.ProductGuid = source.ProductGuid;
                    destination.Price = source.Price;
                    destination.Quantity = source.Quantity;
                    destination.Profit = source.Profit;
                    destination.KasrRial = source.KasrRial;
                    destination.PriceLevelGuid = source.PriceLevelGuid;
                    destination.UnitGuid = source.UnitGuid;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;

                    return Task.FromResult(destination);
                }
                catch (Exception ee)
                {
                    WebErrorLog.Instance.StartLog(ee);
                    throw;
                }
            }

            public Task<List<SharedAccEntityFramworkPersistence.Entities.Accounting.Products.ProductPriceRelation>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Business.Products.ProductPriceRelationBusiness> source, List<SharedAccEntityFramworkPersistence.Entities.Accounting.Products.ProductPriceRelation> destination = default, string tranName = "", CancellationToken token = default)
            {
                // List mapping is handed to MapperUtilities with this mapper as the item mapper;
                // the token is not passed on.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<EntityCache.Business.Products.ProductPriceRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<SharedAccEntityFramworkPersistence.Entities.Accounting.Products.ProductPriceRelation> source, List<EntityCache.Business.Products.ProductPriceRelationBusiness> destination = default, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }



        #endregion

        #region Save

        /// <summary>
        /// Upserts one relation keyed by its Guid inside a named transaction, and throws
        /// ArgumentNullException when the name is null or empty. The context belongs to that
        /// transaction and is not disposed here.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(EntityCache.Business.Products.ProductPriceRelationBusiness item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName)) { throw new ArgumentNullException("TranName"); }

            using JaegerMonitor monitor = new("SaveAsync");
            ReturnedSaveFuncInfo res = new();
            try
            {
                Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
                // Maps to a new entity, since null is passed as the destination.
                var value = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);

                res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(value, value.Guid));
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ee)
            {
                // Cancellation-like messages become OperationCanceledException; other errors are
                // logged, added to res and rethrown, so the caller sees the exception rather than
                // res.
                if (ee.Message.Contains("Operation cancelled by user.") || ee.Message.Contains("Invalid operation. The connection is closed.")) { throw new OperationCanceledException(); }
                WebErrorLog.Instance.StartLog(ee);
                res.AddReturnedValue(ee);
                throw;
            }
            return res;
        }

        /// <summary>
        /// Replaces a product's price set: stored rows whose Guid is not in the list are removed,
        /// and each list item is upserted. For example, with stored A, B and C and a list of B and
        /// D, A and C are removed, B is updated and D is added. Errors are returned in res, not
        /// thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(List<EntityCache.Business.Products.ProductPriceRelationBusiness> list, Guid productGuid, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                // Validation errors return before any context is fetched, so nothing is changed.
                if (productGuid == Guid.Empty) { return res.AddError("ProductGuid is NotValid !!"); }
                // The whole list is rejected if any item belongs to another product; a null list
                // passes this check.
                if (list?.Where(q => q.ProductGuid != productGuid)?.Any() == true) { return res.AddError("PriceList is NotValid !!"); }
                Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);

                var q = dbcontext.ProductPriceRelation.Where(q => q.ProductGuid == productGuid);

                if (q != null && q.Any())
                {
                    List<Guid> existGuidList = list?.Select(q => q.Guid).ToList();
                    // A null or empty list leaves the whole product query as the delete set, which
                    // clears every stored price for the product.
                    var delq = existGuidList?.Any() != true ? q : q.Where(q => !existGuidList.Contains(q.Guid));
                    if (delq != null && delq.Any())
                    {
                        // RemoveRange only marks the rows as deleted in this context.
                        dbcontext.ProductPriceRelation.RemoveRange(delq);
                    }
                }

                // With no items, the call ends after the removals.
                if (res.HasError || list?.Any() != true) return res;

                foreach (var item in list)
                {
                    // The check runs before each item, so the first upsert that adds an error to
                    // res stops the remaining items.
                    if (res.HasError) return res;
                    res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token), item.Guid));
                }
            }
            catch (Exception ee)
            {
                WebErrorLog.Instance.StartLog(ee);
                res.AddReturnedValue(ee);
            }
            return res;
        }
        #endregion

        #region Db Count

        /// <summary>
        /// Counts relations and applies each filter only when its Guid is neither null nor empty.
        /// For example, a product Guid with a null level Guid counts every level stored for that
        /// product, and two nulls count the whole table.
        /// </summary>
        public async Task<int> DbCountAsync(Guid? productGuid, Guid? priceLevelGuid, CancellationToken token, string tranName)
        {
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            try
            {
                var q = db.ProductPriceRelation.AsQueryable();
                if ((productGuid ?? Guid.Empty) != Guid.Empty)
                {
                    q = q?.Where(q => q.ProductGuid == productGuid.Value);
                }
                if ((priceLevelGuid ?? Guid.Empty) != Guid.Empty)
                {
                    q = q?.Where(q => q.PriceLevelGuid == priceLevelGuid.Value);
                }
                // A null query falls back to 0.
                return q?.Count() ?? 0;
            }
            catch (Exception ee)
            {
                WebErrorLog.Instance.StartLog(ee);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync();
            }
        }

        #endregion

        #region Save Range

        /// <summary>
        /// Saves each non-null item through the single-item SaveAsync, which needs a transaction
        /// name. An exception from any item is logged, added to res and ends the loop, and items
        /// saved before it are not rolled back here.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<EntityCache.Business.Products.ProductPriceRelationBusiness> items, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new();
            try
            {
                // A null or empty sequence returns an empty result with no context fetched.
                if (items?.Any() != true) return res;
                foreach (var item in items)
                {
                    if (item == null) continue;
                    res.AddReturnedValue(await SaveAsync(item, token, tranName));
                }
            }
            catch (Exception ee)
            {
                WebErrorLog.Instance.StartLog(ee);
                res.AddReturnedValue(ee);
            }
            return res;
        }

        #endregion
    }
}
