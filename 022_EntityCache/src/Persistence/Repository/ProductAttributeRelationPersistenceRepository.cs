/*
 * Stores product-attribute relation records in SQLite through an async connection and converts
 * between business objects and database rows with a nested mapper. SaveAsync maps one item,
 * inserts it and retries after a one-second pause when it fails. SaveRangeAsync calls SaveAsync
 * for each item and gathers every result. A single Mapper instance handles both directions, and
 * Dispose clears it. Failures are logged and added to the returned result instead of thrown,
 * except for a missing transaction name.
 */
using EntityCache.Business;
using EntityCache.Core.Repository;
using EntityCache.Entities.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository
{
    public partial class ProductAttributeRelationPersistenceRepository : PersistenceNoGuidRepository<ProductAttributeRelationBusiness, ProductAttributeRelation>, IProductAttributeRelationRepository
    {
        /// <summary>
        /// One instance serves both MapToDatabase and MapFromDatabase; Dispose sets it to null.
        /// </summary>
        private Mapper mapper { get; set; } = new Mapper();
        public ProductAttributeRelationPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ProductAttributeRelationBusiness item, short TryCount, string tranName)
        {
            // The transaction name is checked before any database work, but this method only
            // passes it on to recursive calls.
            if (String.IsNullOrEmpty(tranName)) { throw new ArgumentNullException(nameof(tranName)); }

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

                try
                {
                    var entity = await MapToDatabase.MapAsync(ContextGuid,item);
                    await AsyncConnection.InsertAsync(entity);
                }
                catch (Exception e)
                {
                    // The count goes down by one on each retry and the check allows zero, so a
                    // TryCount of 2 gives attempts at 2, 1, 0 and -1, four inserts in all. Only
                    // the last failure is logged and recorded; earlier ones are dropped.
                    if (TryCount >= 0)
                    {
                        await Task.Delay(1000);
                        return await this.SaveAsync(item, --TryCount, tranName);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    ret.AddReturnedValue(e);
                }

                return ret;
            }
        }

        /// <summary>
        /// Each item is saved in turn with the same retry count, and its result is merged into one
        /// combined result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ProductAttributeRelationBusiness> items, short tryCount, string tranName)
        {
            if (String.IsNullOrEmpty(tranName)) { throw new ArgumentNullException(nameof(tranName)); }

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    foreach (var x in items)
                    {
                        // SaveAsync catches its own exceptions, so one item's failure lands in its
                        // result and the loop goes on. The catch below handles exceptions raised
                        // outside those calls, such as while enumerating items.
                        ret.AddReturnedValue(await SaveAsync(x, tryCount, tranName));
                    }
                }
                catch (Exception e)
                {
                    // This check needs a count above zero, so a tryCount of 2 allows three passes.
                    // A retry runs the whole sequence again, including items that were already
                    // saved.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        return await this.SaveRangeAsync(items, --tryCount, tranName);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                    ret.AddReturnedValue(e);
                }
            }
            return ret;
        }

        public override IItemAsyncMapper<ProductAttributeRelation, ProductAttributeRelationBusiness> MapFromDatabase => mapper;
        public override IItemAsyncMapper<ProductAttributeRelationBusiness, ProductAttributeRelation> MapToDatabase => mapper;
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// The flag is set before base.Dispose, so later calls return at once even if the base
        /// dispose throws. That exception is logged, not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed) return;
                IsDisposed = true;
                mapper = null;
                base.Dispose();
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
            }
        }

        /// <summary>
        /// Only AttributeGuid and ProductGuid are copied in both directions. There are no awaits,
        /// so every method finishes synchronously.
        /// </summary>
        private class Mapper : IItemAsyncMapper<ProductAttributeRelationBusiness, ProductAttributeRelation>,
                                    IItemAsyncMapper<ProductAttributeRelation, ProductAttributeRelationBusiness>

        {
            #region IToDatabaseRepository
            /// <summary>
            /// A null source gives null even when a destination was passed. If copying throws, the
            /// error is logged and the destination is returned as it stands.
            /// </summary>
            public async Task<ProductAttributeRelation> MapAsync(string contextGuid, ProductAttributeRelationBusiness source, ProductAttributeRelation destination = null,string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null) destination = new ProductAttributeRelation();

                    destination.AttributeGuid = source.AttributeGuid;
                    destination.ProductGuid = source.ProductGuid;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                return destination;
            }
            #endregion
            #region IFromDatabaseRepository


            public async Task<ProductAttributeRelationBusiness> MapAsync(string contextGuid, ProductAttributeRelation source, ProductAttributeRelationBusiness destination, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // A new business object gets the context from its constructor. A passed-in
                    // destination is also given the caller's context by the next line.
                    if (destination == null) destination = new ProductAttributeRelationBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.AttributeGuid = source.AttributeGuid;
                    destination.ProductGuid = source.ProductGuid;
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                return destination;
            }
            /// <summary>
            /// Each list overload hands this mapper to a MapListAsync extension on the source
            /// sequence, which maps the elements.
            /// </summary>
            public Task<List<ProductAttributeRelation>> MapListAsync(string contextGuid, IEnumerable<ProductAttributeRelationBusiness> source, List<ProductAttributeRelation> destination = null,string tranName = "", System.Threading.CancellationToken token = default)
                => source.MapListAsync(contextGuid, this, destination, tranName);
            public Task<List<ProductAttributeRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductAttributeRelation> source, List<ProductAttributeRelationBusiness> destination,string tranName = "", System.Threading.CancellationToken token = default)
                => source.MapListAsync(contextGuid, this, destination,tranName);
            #endregion
        }
    }
}
