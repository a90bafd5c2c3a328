/*
 * Stores product-to-group relation records by converting between the business object and the
 * database entity through a private two-way mapper. It can save one item or a sequence, query with
 * optional product and group filters, and remove all relations of a product. Saves and removals
 * require a non-empty transaction name and get the context for that name from the base's context
 * holder. Failures there are logged and added to the returned result rather than thrown. Reads
 * accept an empty name and then dispose the context they obtained.
 */
using JallaLio;
using JallaLio.Entities.Accounting.Selection;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Selection;
using EntityCache.Core.Repository.Accounting.Selection;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Selection
{
    internal class ProductGroupRelationPersistenceRepository : PersistenceNoGuidRepository<ProductGroupRelationBusiness, ProductGroupRelation>, IProductGroupRelationRepository
    {
        /// <summary>
        /// One mapper instance implements both directions, so MapFromDatabase and MapToDatabase
        /// return the same object. Dispose sets it to null, after which both properties return
        /// null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public ProductGroupRelationPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        private bool _isDisposed = false;
        /// <summary>
        /// Hides the base property instead of overriding it, so callers typed as the base see only
        /// the base flag. This one is true when either this class or the base has been disposed.
        /// </summary>
        public new bool IsDisposed { get { return _isDisposed || base.IsDisposed; } }

        public override IItemAsyncMapper<ProductGroupRelation, ProductGroupRelationBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<ProductGroupRelationBusiness, ProductGroupRelation> MapToDatabase => Mapper;
        /// <summary>
        /// Runs once: the flag is set before the mapper is released and the base disposed, so a
        /// second call returns at once. Any exception is logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }
                else
                {
                    _isDisposed = true;
                }

                Mapper = null;

                base.Dispose();

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        // The base's token forms: TryCount is not used by these saves.
        public override Task<ReturnedSaveFuncInfo> SaveAsync(ProductGroupRelationBusiness item, CancellationToken token, string tranName) => SaveAsync(item, 0, token, tranName);
        public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ProductGroupRelationBusiness> items, CancellationToken token, string tranName) => SaveRangeAsync(items, 0, token, tranName);
        /// <summary>
        /// The transaction name is checked before the try, so a missing name is thrown to the
        /// caller. Any later failure is logged and added to the result instead, including a null
        /// item, which fails at item.ContextGuid.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ProductGroupRelationBusiness item, short TryCount, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            try
            {
                Acc_ModelContext cont = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                var ent = await MapToDatabase.MapAsync(item.ContextGuid, item, tranName: tranName, token: token);

                // The mapped entity is passed with its ProductGuid and GroupGuid, and whatever
                // AddOrUpdateAsync returns is added to the result. The context is left open here.
                ret.AddReturnedValue(await cont.AddOrUpdateAsync(ent, ent.ProductGuid, ent.GroupGuid));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);

            }
            return ret;
        }

        /// <summary>
        /// Saves items one at a time in order, skipping nulls; three items where the second is null
        /// give two SaveAsync calls and two results added to ret. Because SaveAsync reports its own
        /// failures, one bad item does not stop the rest. The catch here only sees failures from
        /// enumerating items, such as a null sequence.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ProductGroupRelationBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            try
            {
                foreach (var item in items)
                {
                    if (item == null)
                    {
                        continue;
                    }
                    ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }


        /// <summary>
        /// Returns null, not an empty sequence, when the table is empty or no row matches. A null
        /// or Guid.Empty filter is ignored, so product X with a null group yields every relation of
        /// product X, and two null filters yield the whole table.
        /// </summary>
        public async Task<IEnumerable<ProductGroupRelationBusiness>> GetAllAsync(Guid? productGuid, Guid? groupGuid, CancellationToken token, string tranName)
        {
            // Obtained outside the try, so if this call fails the finally block does not run. An
            // empty tranName is allowed here and means the context is disposed when the method
            // ends.
            Acc_ModelContext cont = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                IQueryable<ProductGroupRelation> setItems = cont.PrdGroupRelation;
                // This Any queries the whole set before any filter; the second Any below queries
                // again on the filtered set.
                if (setItems == null || !setItems.Any())
                {
                    return null;
                }

                if (productGuid != null && productGuid != Guid.Empty)
                {
                    setItems = setItems?.Where(q => q.ProductGuid == productGuid.Value);
                }


                if (groupGuid != null && groupGuid != Guid.Empty)
                {
                    setItems = setItems?.Where(q => q.GroupGuid == groupGuid.Value);
                }

                if (setItems == null || !setItems.Any())
                {
                    return null;
                }
                return await MapFromDatabase.MapListAsync(ContextGuid, setItems, tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                // Unlike the save methods, read failures are rethrown after logging.
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await cont.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Loads every relation of the product and marks them as deleted in the context for
        /// tranName through RemoveRange. No match returns the result unchanged, and failures are
        /// logged and added to it.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid productGuid, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            try
            {
                Acc_ModelContext cont = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

                var dbItems = await cont.PrdGroupRelation.Where(q => q.ProductGuid == productGuid).ToListAsync(token);
                if (dbItems == null || !dbItems.Any())
                {
                    return res;
                }
                cont.PrdGroupRelation.RemoveRange(dbItems);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;

        }

        private class mapper : IItemAsyncMapper<ProductGroupRelationBusiness, ProductGroupRelation>, IItemAsyncMapper<ProductGroupRelation, ProductGroupRelationBusiness>
        {
            /// <summary>
            /// Copies ProductGuid, GroupGuid and Ordinal onto destination, creating a new entity
            /// only when none is passed, so a supplied one is updated in place. A null source gives
            /// null.
            /// </summary>
            public Task<ProductGroupRelation> MapAsync(string contextGuid, ProductGroupRelationBusiness source, ProductGroupRelation destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
                        destination = new ProductGroupRelation();
                    }

                    destination.ProductGuid = source.ProductGuid;
                    destination.GroupGuid = source.GroupGuid;
                    destination.Ordinal = source.Ordinal;

                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;


                }

            }

            /// <summary>
            /// Does the same copy in reverse and also stamps contextGuid. It goes to the
            /// constructor for new objects and is set again, so a supplied destination carries the
            /// caller's context.
            /// </summary>
            public Task<ProductGroupRelationBusiness> MapAsync(string contextGuid, ProductGroupRelation source, ProductGroupRelationBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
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
                        destination = new ProductGroupRelationBusiness(contextGuid);
                    }

                    destination.ContextGuid = contextGuid;
                    destination.ProductGuid = source.ProductGuid;
                    destination.GroupGuid = source.GroupGuid;
                    destination.Ordinal = source.Ordinal;

                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    throw;


                }
            }

            /// <summary>
            /// Both list forms hand per-item mapping to MapperUtilities with this mapper; the
            /// cancellation token is not passed on.
            /// </summary>
            public Task<List<ProductGroupRelation>> MapListAsync(string contextGuid, IEnumerable<ProductGroupRelationBusiness> source, List<ProductGroupRelation> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<ProductGroupRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductGroupRelation> source, List<ProductGroupRelationBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }







    }
}
