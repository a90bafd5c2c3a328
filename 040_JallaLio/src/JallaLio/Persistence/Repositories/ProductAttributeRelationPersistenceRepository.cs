/*
 * Stores and reads the links between products and attribute values in the accounting database
 * context, on top of a generic repository base. Saves turn each business item into a database row
 * through the nested Mapper and hand it to the context's add-or-update call, while reads query the
 * relation set by product or master product and map rows back. Every method gets its context from
 * the shared holder by transaction name. Writes require that name and never dispose the context;
 * reads dispose it only when no name is given. Save and remove report failures inside a returned
 * result, while reads log and rethrow.
 */
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Utilities;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Interfaces;
using PacketParser.BusinessLayer.Models;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using JallaLio.Entities.Accounting;

namespace JallaLio.Persistence.Repositories
{
    /// <summary>
    /// Repository for product–attribute-value relations; one Mapper instance serves both mapping
    /// directions until Dispose clears it.
    /// </summary>
    public class ProductAttributeRelationPersistenceRepository : PersistenceNoGuidRepository<ProductAttributeRelationBusiness, ProductAttributeRelation>, IProductAttributeRelationRepository
    {
        public bool IsDisposed { get; private set; } = false;
        /// <summary>
        /// Both mapping properties return the same Mapper, which implements each direction; after
        /// Dispose they return null.
        /// </summary>
        public override IItemAsyncMapper<ProductAttributeRelation, ProductAttributeRelationBusiness> MapFromDatabase { get { return mapper; } }
        public override IItemAsyncMapper<ProductAttributeRelationBusiness, ProductAttributeRelation> MapToDatabase { get { return mapper; } }
        private Mapper mapper { get; set; } = new Mapper();


        public ProductAttributeRelationPersistenceRepository(ContextHolder db) : base(db)
        {
        }



        // The token-only forms hand on to the forms with a retry budget, given none.
        public override Task<ReturnedSaveFuncInfo> SaveAsync(ProductAttributeRelationBusiness item, CancellationToken token, string tranName) => SaveAsync(item, (short)0, token, tranName);
        public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ProductAttributeRelationBusiness> items, CancellationToken token, string tranName) => SaveRangeAsync(items, (short)0, token, tranName);
        /// <summary>
        /// Saves one relation under the named transaction; the retry count is accepted but not read
        /// here. The name check throws before the try block, but any later failure, including the
        /// context not being an Acc_ModelContext, is logged and added to the result instead of
        /// being thrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ProductAttributeRelationBusiness item, short TryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new();
                try
                {
                    BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName, 60000);
                    Acc_ModelContext acc_ModelContext = (Acc_ModelContext)dbcontext;
                    ProductAttributeRelation modelDB = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);
                    // The mapped row is passed with its attribute-value and product guids, and
                    // whatever the context returns is added to the result.
                    ret.AddReturnedValue(await acc_ModelContext.AddOrUpdateAsync(modelDB, modelDB.AttributeValueGuid, modelDB.ProductGuid));

                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    ret.AddReturnedValue(e);
                }

                return ret;
            }
        }
        /// <summary>
        /// Saves each item in turn through SaveAsync with the same transaction name, merging every
        /// per-item result into one. Because SaveAsync records its own errors, one failing item
        /// does not stop the rest; only an exception from the loop itself, such as a null sequence,
        /// ends it early and is recorded here.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ProductAttributeRelationBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");
            ReturnedSaveFuncInfo ret = new();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    foreach (ProductAttributeRelationBusiness item in items)
                        ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    ret.AddReturnedValue(e);
                }
                return ret;
            }
        }







        #region Dispose
        /// <summary>
        /// Safe to call repeatedly: the flag makes later calls return at once. Any exception from
        /// the base dispose is logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // Clearing the mapper means the MapFromDatabase and MapToDatabase properties yield
                // null from here on.
                mapper = null;

                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        #endregion Dispose



        /// <summary>
        /// Returns the relations of one product, or null rather than an empty list when it has
        /// none. The tranName may be empty here, unlike in the save methods.
        /// </summary>
        public async Task<IEnumerable<ProductAttributeRelationBusiness>> GetAllAsync(Guid productGuid, CancellationToken token, string tranName)
        {
            {
                BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName, 60000);
                Acc_ModelContext acc_ModelContext = (Acc_ModelContext)dbcontext;
                try
                {
                    IQueryable<ProductAttributeRelation> queryable = acc_ModelContext.ProductAttributeRelations.Where(q => q.ProductGuid == productGuid);
                    // Any() runs one query to test for rows; the mapping below enumerates the
                    // query again.
                    if (queryable == null || !queryable.Any())
                        return null;
                    return await MapFromDatabase.MapListAsync(ContextGuid, queryable, tranName: tranName, token: token);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                finally
                {
                    // With no transaction name the context was made for this call alone, so it is
                    // disposed; with a name it is left open.
                    if (string.IsNullOrEmpty(tranName))
                        await dbcontext.DisposeAsync();
                }
            }
        }


        /// <summary>
        /// Same as GetAllAsync but matches through the Product navigation, selecting relations
        /// whose product has the given master guid, so it gathers the relations of every product
        /// under that master.
        /// </summary>
        public async Task<IEnumerable<ProductAttributeRelationBusiness>> GetAllWithMasterProductGuidAsync(Guid masterProductGuid, CancellationToken token, string tranName)
        {
            {
                BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName, 60000);
                Acc_ModelContext acc_ModelContext = (Acc_ModelContext)dbcontext;
                try
                {
                    IQueryable<ProductAttributeRelation> queryable = acc_ModelContext.ProductAttributeRelations.Where(q => q.Product.MasterGuid == masterProductGuid);
                    if (queryable == null || !queryable.Any())
                        return null;
                    return await MapFromDatabase.MapListAsync(ContextGuid, queryable, tranName: tranName, token: token);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await dbcontext.DisposeAsync();
                }
            }
        }







        /// <summary>
        /// Removes the relations whose product has the given master guid, matched the same way as
        /// GetAllWithMasterProductGuidAsync. An empty match returns an empty result without
        /// touching the set.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid productGuid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException("tranName");
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new();
                try
                {
                    BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName, 60000);
                    Acc_ModelContext acc_ModelContext = (Acc_ModelContext)dbcontext;
                    IQueryable<ProductAttributeRelation> queryable = acc_ModelContext.ProductAttributeRelations.Where(q => q.Product.MasterGuid == productGuid);
                    if (queryable == null || !queryable.Any())
                        return ret;
                    // Marks the matched rows as removed in the context tied to tranName; this
                    // method makes no save call of its own.
                    acc_ModelContext.ProductAttributeRelations.RemoveRange(queryable);
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                    ret.AddReturnedValue(e);
                }
                return ret;
            }
        }

        /// <summary>
        /// Projects relations of one product straight into display models in the query, without the
        /// Mapper, and returns null when there are none. Errors are logged and rethrown; the
        /// context is disposed only when no transaction name is given.
        /// </summary>
        public async Task<IEnumerable<ProductAttributeRelationModel>> GetAllModelAsync(Guid productGuid, CancellationToken token, string tranName)
        {
            {
                BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName, 60000);
                Acc_ModelContext acc_ModelContext = (Acc_ModelContext)dbcontext;
                try
                {
                    try
                    {
                        IQueryable<ProductAttributeRelation> queryable = acc_ModelContext.ProductAttributeRelations.Where(q => q.ProductGuid == productGuid);
                        if (queryable == null || !queryable.Any())
                            return null;
                        // The projection joins through the attribute value to its master item; for
                        // a master named Color and a value named Red the text becomes "Color Red".
                        // Every row gets the same delete image.
                        return await queryable.Select(q => new ProductAttributeRelationModel
                        {
                            ProductGuid = q.ProductGuid,
                            AttributeValueGuid = q.AttributeValueGuid,
                            AttributeValue = string.Format("{0} {1}", q.ProductAttributeValue.MasterItem.Name, q.ProductAttributeValue.Name),
                            DeleteImage = ImageResourceManager.OrderDeleteImage,
                        }).ToListAsync(token);
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                        throw;
                    }
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await acc_ModelContext.DisposeAsync();
                }
            }
        }


        /// <summary>
        /// Copies the two guid keys between the database row and the business object; no other
        /// fields are carried.
        /// </summary>
        private class Mapper : IItemAsyncMapper<ProductAttributeRelationBusiness, ProductAttributeRelation>, IItemAsyncMapper<ProductAttributeRelation, ProductAttributeRelationBusiness>
        {

            #region MapToDatabase
            /// <summary>
            /// Business-to-database direction: a null source yields null, a supplied destination is
            /// filled in place, otherwise a new row is created. The context guid, transaction name
            /// and token are not used here.
            /// </summary>
            public Task<ProductAttributeRelation> MapAsync(string contextGuid, ProductAttributeRelationBusiness source, ProductAttributeRelation destination = null, string tranName = "", CancellationToken token = default)
            {
                using (JaegerMonitor monitor = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                            destination = new ProductAttributeRelation();

                        destination.AttributeValueGuid = source.AttributeValueGuid;
                        destination.ProductGuid = source.ProductGuid;

                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }
            #endregion MapToDatabase



            #region MapFromDatabase
            /// <summary>
            /// Database-to-business direction, with the same null and reuse rules. The context guid
            /// is passed to the constructor for new objects and also assigned explicitly, so a
            /// reused destination is moved to this context too.
            /// </summary>
            public Task<ProductAttributeRelationBusiness> MapAsync(string contextGuid, ProductAttributeRelation source, ProductAttributeRelationBusiness destination, string tranName = "", CancellationToken token = default)
            {
                using (JaegerMonitor monitor = new JaegerMonitor())
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return Task.FromResult(destination);
                        }

                        if (destination == null)
                            destination = new ProductAttributeRelationBusiness(contextGuid);

                        destination.ContextGuid = contextGuid;
                        destination.AttributeValueGuid = source.AttributeValueGuid;
                        destination.ProductGuid = source.ProductGuid;

                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                        throw;
                    }
                    return Task.FromResult(destination);
                }
            }
            #endregion MapFromDatabase

            /// <summary>
            /// List forms hand the whole sequence to MapperUtilities with this mapper as the
            /// per-item converter, the transaction name, and a fixed 20; the token is not passed
            /// on.
            /// </summary>
            public Task<List<ProductAttributeRelation>> MapListAsync(string contextGuid, IEnumerable<ProductAttributeRelationBusiness> source, List<ProductAttributeRelation> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<ProductAttributeRelationBusiness, ProductAttributeRelation>(source, contextGuid, this, destination, tranName, 20);
            }
            /// <summary>
            /// Used by the read methods to turn the queried rows into business objects under the
            /// repository's context guid.
            /// </summary>
            public Task<List<ProductAttributeRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductAttributeRelation> source, List<ProductAttributeRelationBusiness> destination, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<ProductAttributeRelation, ProductAttributeRelationBusiness>(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
