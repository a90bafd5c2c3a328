/*
 * Saves and clears product-to-decimal relation rows through an accounting context chosen by
 * transaction name, and converts them between entity and business forms. SaveRangeAsync maps each
 * business item with the nested mapper and upserts it. It then writes the item's DecimalSellPrice,
 * rounded to three places, into the matching product's BuyLast. RemoveRangeAsync loads every row
 * of the ProductPrices set and marks it for removal. Errors inside the try blocks are logged and
 * collected in a ReturnedSaveFuncInfo rather than thrown; a missing transaction name is the only
 * case that throws.
 */
using JallaLio.Model;
using SharedAccEntityFramworkPersistence.Entities.Accounting;
using static SharedAccEntityFramworkPersistence.Utilities.EntitiesCustom.Accounting.ServerReceiptContracts;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting
{
    internal abstract class ProductDecimalRelationPersistenceBaseRepository : PersistenceNoGuidRepository<Business.Accounting.ProductDecimalRelationBusiness, Entities.Accounting.ProductDecimalRelation>, IProductDecimalRelationRepository
    {
        #region Impelement IDispose
        /// <summary>
        /// Set on the first Dispose call, so later calls return at once without running base
        /// cleanup again.
        /// </summary>
        bool _isDisposed;
        #endregion
        #region Property
       
    
        /// <summary>
        /// Both directions use the same mapper instance, and both return null once Dispose has
        /// cleared Mapper.
        /// </summary>
        public override IItemAsyncMapper<Entities.Accounting.ProductDecimalRelation, Business.Accounting.ProductDecimalRelationBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }
        public override IItemAsyncMapper<Business.Accounting.ProductDecimalRelationBusiness, Entities.Accounting.ProductDecimalRelation> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }
        mapper Mapper { get; set; } = new mapper();

        #endregion
        #region ctor
        public ProductDecimalRelationPersistenceBaseRepository(ContextHolder db):base(db)
        {
    
        }

        #endregion
        #region Dispose
        public override void Dispose()
        {
            try
            {
                if (_isDisposed) { return; }
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Dispose never throws; any failure is only logged.
                SerilogLoger.Log.Error(ex, ClassName);
            }
        }
        #endregion

        #region public
        /// <summary>
        /// Items are processed one at a time, in order. A null item is skipped. A null or empty
        /// list returns an empty result without opening a context.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<Business.Accounting.ProductDecimalRelationBusiness> items, short tryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("TranName");
            }
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            if (items == null || !items.Any())
            {
                return ret;
            }
            try
            {
                // The context is resolved by transaction name and cast to the accounting context.
                // A different context type throws InvalidCastException, which the catch below
                // records in the result.
                Model.BaseModelContext db = await dbContext!.GetContextAsync(tranName);

                Model.Acc_ModelContext dbcontext = (Model.Acc_ModelContext)db;


                foreach (var item in items)
                {
                    if (item != null)
                    {
                        // The mapper returns null only for a null source, so save is non-null
                        // here; it copies ProductGuid, DecimalGuid and Amount.
                        var save = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);

                        ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(save, save!.ProductGuid, item.DecimalGuid));

                        // Stops at the first failed relation upsert. An error from the product
                        // upsert below is not checked at once: it shows up after the next item's
                        // relation save, or in the final result.
                        if (ret.HasError)
                        {
                            return ret;
                        }


                        // A missing product is not an error; in that case only the relation is
                        // saved.
                        var product = await dbcontext.Products.FindAsync(item.ProductGuid);

                        if (product != null)
                        {
                            // For example, a DecimalSellPrice of 12.34567 is stored as 12.346.
                            product.BuyLast = Math.Round(item.DecimalSellPrice, 3);
                            product.ServerStatus = PacketParser.Entities.ServerStatusForClient.NextSaveTo;
                            ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(product, product.Guid));
                        }








                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the loop, and it is returned inside the result instead of
                // being rethrown.
                SerilogLoger.Log.Error(ex, ClassName);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Clears the whole ProductPrices set of the context bound to tranName, not just the rows
        /// of one product.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName");
            }
            using PacketParser.Entities.JaegerMonitor monitor = new();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                Model.BaseModelContext db = await dbContext!.GetContextAsync(tranName);

                Model.Acc_ModelContext dbcontext = (Model.Acc_ModelContext)db;
                // Rows are loaded first because RemoveRange takes entity instances.
                List<ProductDecimalRelation> products = await dbcontext.ProductPrices!.ToListAsync(token);
                if (products != null && products.Any())
                {
                    // Entity Framework marks these rows Deleted; they leave the database when the
                    // context saves its changes.
                    dbcontext.ProductPrices!.RemoveRange(products);
                }
                 
            }
            catch (ThreadAbortException) 
            {
                // Thread aborts propagate unchanged. Every other exception is logged and reported
                // through the result, and the monitor is disposed on each path.
                throw;

            }
            catch (Exception ex)
            {
                SerilogLoger.Log.Error(ex, ClassName);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }


        #endregion
        /// <summary>
        /// One class implements both mapping directions, so a single instance can back
        /// MapFromDatabase and MapToDatabase.
        /// </summary>
        private class mapper : IItemAsyncMapper<Business.Accounting.ProductDecimalRelationBusiness, Entities.Accounting.ProductDecimalRelation>,
             IItemAsyncMapper<Entities.Accounting.ProductDecimalRelation, Business.Accounting.ProductDecimalRelationBusiness>
        {

            #region ProductPrice
            /// <summary>
            /// Entity to business: a null source gives null. Otherwise the supplied destination, or
            /// a new one built with contextGuid, receives both GUIDs and Amount.
            /// </summary>
            public  Task<Business.Accounting.ProductDecimalRelationBusiness?> MapAsync(string contextGuid,Entities.Accounting.ProductDecimalRelation? source, Business.Accounting.ProductDecimalRelationBusiness? destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new Business.Accounting.ProductDecimalRelationBusiness(contextGuid);
                    }
                    // Set again because a caller-supplied destination may carry a different
                    // context GUID.
                    destination.ContextGuid = contextGuid;
                    destination.ProductGuid = source.ProductGuid;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.Amount = source.Amount;


                    return  Task.FromResult(destination)!;
                }
                catch (Exception ex)
                {
                    SerilogLoger.Log.Error(ex, ClassName);
                    throw;
                }
            }

            /// <summary>
            /// Business to entity copies only ProductGuid, DecimalGuid and Amount. DecimalSellPrice
            /// is not copied; SaveRangeAsync reads it straight from the business item.
            /// </summary>
            public  Task<Entities.Accounting.ProductDecimalRelation?> MapAsync(string contextGuid,Business.Accounting.ProductDecimalRelationBusiness? source, Entities.Accounting.ProductDecimalRelation? destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new Entities.Accounting.ProductDecimalRelation();
                    }

                    destination.ProductGuid = source.ProductGuid;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.Amount = source.Amount;

                    return Task.FromResult(destination)!;
                }
                catch (Exception ex)
                {
                    SerilogLoger.Log.Error(ex, ClassName);
                    throw;
                }
            }


            #endregion




            #region List
            /// <summary>
            /// The list forms delegate to the shared MapListAsync extension, passing this mapper
            /// and MapperTake.Deep.
            /// </summary>
            public  Task<List<Business.Accounting.ProductDecimalRelationBusiness>?> MapListAsync(string contextGuid,IEnumerable<Entities.Accounting.ProductDecimalRelation> source, List<Business.Accounting.ProductDecimalRelationBusiness?>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, (short)MapperTake.Deep);
            }

            public  Task<List<Entities.Accounting.ProductDecimalRelation>?> MapListAsync(string contextGuid, IEnumerable<Business.Accounting.ProductDecimalRelationBusiness?> source, List<Entities.Accounting.ProductDecimalRelation?>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName, (short)MapperTake.Deep);
            }
            #endregion




        }
    }
}
