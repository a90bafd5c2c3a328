/*
 * Persists relation rows that link a product guid to a group guid, with a nested mapper that
 * copies just those two values in each direction. SaveAsync maps one business item to a new entity
 * and passes it to AddOrUpdateAsync with both guids. SaveRangeAsync calls SaveAsync once for each
 * non-null item and gathers every result into one ReturnedSaveFuncInfo. An empty tranName throws
 * ArgumentNullException. All other failures are logged and added to the returned info instead of
 * being thrown, so callers must check it.
 */
using JallaLio;
using JallaLio.Entities.Accounting.Selection;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Selection;
using EntityCache.Core.Repository.Accounting.Selection;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Selection
{
    internal class ProductGroupRelationPersistenceRepository : PersistenceNoGuidRepository<ProductGroupRelationBusiness, ProductGroupRelation>, IProductGroupRelationRepository
    {
        bool _isDisposed = false;
        /// <summary>
        /// Declared with new rather than override, so code holding a base-typed reference sees only
        /// base.IsDisposed.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;
        public override IItemAsyncMapper<ProductGroupRelation, ProductGroupRelationBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<ProductGroupRelationBusiness, ProductGroupRelation> MapToDatabase => Mapper;
        /// <summary>
        /// Serves both mapping properties. It is set to null in Dispose.
        /// </summary>
        mapper Mapper { get; set; } = new();

        public ProductGroupRelationPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// The flag is set before base.Dispose, so a failed base dispose is not retried, and
        /// exceptions are only logged.
        /// </summary>
        public override void Dispose()
        {
          try
          {
            if (_isDisposed) return;
            _isDisposed = true;
            Mapper = null;
            base.Dispose();
          }
          catch (Exception ex) { Log.Error(ex, ""); }
        }

        class mapper : IItemAsyncMapper<ProductGroupRelationBusiness, ProductGroupRelation>, IItemAsyncMapper<ProductGroupRelation, ProductGroupRelationBusiness>
        {
            public Task<ProductGroupRelation> MapAsync(string contextGuid, ProductGroupRelationBusiness source, ProductGroupRelation destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new ProductGroupRelation();

                    destination.ProductGuid = source.ProductGuid;
                    destination.GroupGuid = source.GroupGuid;
                }
                catch (Exception ex) { Log.Error(ex, ""); throw; }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// ContextGuid is assigned even on a supplied destination, so a reused object takes the
            /// current context.
            /// </summary>
            public Task<ProductGroupRelationBusiness> MapAsync(string contextGuid, ProductGroupRelation source, ProductGroupRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new ProductGroupRelationBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;

                    destination.ProductGuid = source.ProductGuid;
                    destination.GroupGuid = source.GroupGuid;
                }
                catch (Exception ex) { Log.Error(ex, ""); throw; }

                return Task.FromResult(destination);
            }
            /// <summary>
            /// The token is not forwarded.
            /// </summary>
            public Task<List<ProductGroupRelation>> MapListAsync(string contextGuid, IEnumerable<ProductGroupRelationBusiness> source, List<ProductGroupRelation> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<ProductGroupRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductGroupRelation> source, List<ProductGroupRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
        /// <summary>
        /// TryCount is not read in this method.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ProductGroupRelationBusiness item, short TryCount, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // This check runs outside the try, so it throws instead of being recorded in ret.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            try
            {
                // A context of another type fails this cast, and the resulting exception is caught
                // below and added to ret.
                var model = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName, operationTime: 60000));
                // A null item throws on item.ContextGuid, and that exception is also recorded in
                // ret.
                var insertingEntity = await MapToDatabase.MapAsync(item.ContextGuid, item, null, tranName, token);
                // Both guids are passed alongside the entity, since the row has no Guid of its
                // own.
                ret.AddReturnedValue(await model.AddOrUpdateAsync(insertingEntity, insertingEntity.ProductGuid, insertingEntity.GroupGuid));
            }
            catch (Exception ex) { Log.Error(ex, ""); ret.AddReturnedValue(ex); }
            return ret;
        }

        /// <summary>
        /// tranName is checked before enumerating, so an empty name throws even when items is
        /// empty.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ProductGroupRelationBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            try
            {
                // Null entries are skipped: for [a, null, b], SaveAsync runs twice. SaveAsync
                // records its own failures, so one failing item does not stop later ones. A null
                // items sequence throws here and is recorded by the catch below.
                foreach (var item in items)
                {
                    if (item != null)
                        ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
                }
            }
            catch (Exception ex) { Log.Error(ex, ""); ret.AddReturnedValue(ex); }
            return ret;
        }
    }
}
