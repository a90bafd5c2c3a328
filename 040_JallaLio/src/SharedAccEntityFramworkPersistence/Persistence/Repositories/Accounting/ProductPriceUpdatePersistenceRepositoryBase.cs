/*
 * Stores product price update records and reads them back as display models that carry the
 * product's code and name. The nested mapper copies the same six fields in both directions and
 * backs both mapping properties. GetAllModelAsync runs a filtered, projected query on the
 * accounting context for one product. It disposes that context itself when no transaction name is
 * given. Bulk insertion is left abstract for derived repositories to implement.
 */
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting
{
    internal abstract class ProductPriceUpdatePersistenceRepositoryBase : PersistenceRepository<Business.Accounting.ProductPriceUpdateBusiness, Entities.Accounting.ProductPriceUpdate>, IProductPriceUpdateRepository
    {
        #region Implement IDispose
        /// <summary>
        /// Readable from outside and set only by the first Dispose call, so repeated calls return
        /// early.
        /// </summary>
        public bool IsDisposed { get; private set; }
        #endregion

        #region Proeprties




        /// <summary>
        /// Fixed answers for this entity. HasStatus is false even though the mapper still copies
        /// Status. HasModified is true, matching the Modified field that is copied both ways.
        /// </summary>
        public override bool HasStatus
        {
            get
            {
                return false;
            }
        }
        public override bool HasModified
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Both mapping properties return the same mapper, and both return null after Dispose
        /// clears it.
        /// </summary>
        public override IItemAsyncMapper<Entities.Accounting.ProductPriceUpdate, Business.Accounting.ProductPriceUpdateBusiness> MapFromDatabase
        {
            get
            {
                return Mapper;
            }
        }
        public override IItemAsyncMapper<Business.Accounting.ProductPriceUpdateBusiness, Entities.Accounting.ProductPriceUpdate> MapToDatabase
        {
            get
            {
                return Mapper;
            }
        }
        mapper Mapper { get; set; } = new mapper();
        #endregion
        internal ProductPriceUpdatePersistenceRepositoryBase(ContextHolder db) :base(db)
        {
           
        }

        #region Implement IDispose
        public override void Dispose()
        {
            try
            {
                if(IsDisposed)
                {
                    return;
                }
                IsDisposed = true;
                Mapper = null;

                base.Dispose();
            }
            catch(Exception ex)
            {
                // Disposal never throws; errors are only logged.
                SerilogLoger.Log.Error(ex, ClassName);
            }
   
        }
        #endregion
        #region Implement IProductPriceUpdateRepository
        /// <summary>
        /// This base gives no implementation; each derived repository supplies its own batch
        /// insert.
        /// </summary>
        public abstract Task<ReturnedSaveFuncInfo> InsertBatchAsync(CancellationToken token, string tranName);
        
        /// <summary>
        /// Returns every price update recorded for one product as models; a product GUID with no
        /// updates gives an empty list.
        /// </summary>
        public async Task<IEnumerable<ProductPriceUpdateModel>?> GetAllModelAsync(Guid productGuid, CancellationToken token, string tranName)
        {
            // This runs before the try, so a failure while getting or casting the context
            // propagates without being logged here.
            Model.BaseModelContext db = await dbContext!.GetContextAsync(tranName);

            Model.Acc_ModelContext dbcontext = (Model.Acc_ModelContext)db;
            try
            {
                // ProductCode and ProductName are read through the Product navigation property,
                // which Entity Framework translates into a join within the same query.
                return await dbcontext.ProductPriceUpdate?.Where(q => q.ProductGuid == productGuid)?.Select(q => new
                ProductPriceUpdateModel
                {
                    DateM = q.DateM,
                    Guid = q.Guid,
                    ProductGuid = q.ProductGuid,
                    RegularPrice = q.RegularPrice,
                    ProductCode = q.Product.IdProduct,
                    ProductName = q.Product.Name
                })?.ToListAsync(token);
            }
            catch (Exception ex)
            {
                SerilogLoger.Log.Error(ex, ClassName);
                throw;
            }
            finally
            {
                // Without a transaction name the context is disposed after the query, whether it
                // succeeded or failed. With a name, the context stays open for the caller.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync();
                }
            }
        }
        #endregion
        /// <summary>
        /// A single instance serves both mapping directions.
        /// </summary>
        private class mapper : IItemAsyncMapper<Business.Accounting.ProductPriceUpdateBusiness, Entities.Accounting.ProductPriceUpdate>
         , IItemAsyncMapper<Entities.Accounting.ProductPriceUpdate, Business.Accounting.ProductPriceUpdateBusiness>
        {

    
            #region ProductPriceUpdate

            /// <summary>
            /// Business to entity: a null source gives null. Otherwise the supplied or a new entity
            /// receives Guid, Modified, ProductGuid, DateM, Status and RegularPrice.
            /// </summary>
            public Task<Entities.Accounting.ProductPriceUpdate?> MapAsync(string contextGuid, Business.Accounting.ProductPriceUpdateBusiness? source, Entities.Accounting.ProductPriceUpdate? destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new Entities.Accounting.ProductPriceUpdate();
                    }

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
            
                    destination.ProductGuid = source.ProductGuid;
            
                    destination.DateM = source.DateM;
            
                    destination.Status = source.Status;
            
                    destination.RegularPrice = source.RegularPrice;
            

                    return Task.FromResult(destination)!;
                }
                catch (Exception ex)
                {
                    SerilogLoger.Log.Error(ex, ClassName);
                    throw;
                }
            }

            /// <summary>
            /// Entity to business copies the same six fields, with the same null handling.
            /// </summary>
            public Task<Business.Accounting.ProductPriceUpdateBusiness?> MapAsync(string contextGuid, Entities.Accounting.ProductPriceUpdate? source, Business.Accounting.ProductPriceUpdateBusiness? destination = null, string tranName = "", CancellationToken token = default)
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
                        destination = new Business.Accounting.ProductPriceUpdateBusiness(contextGuid);
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
            
                    destination.ProductGuid = source.ProductGuid;
            
                    destination.DateM = source.DateM;
            
                    destination.Status = source.Status;

                    destination.RegularPrice = source.RegularPrice;
            

                    // ContextGuid is also passed to the constructor. It is set here as well, so a
                    // caller-supplied destination ends up with the given context.
                    destination.ContextGuid = contextGuid;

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
            /// The list forms hand the whole sequence to the shared MapListAsync extension,
            /// together with this mapper and MapperTake.Deep.
            /// </summary>
            public Task<List<Entities.Accounting.ProductPriceUpdate>?> MapListAsync(string contextGuid, IEnumerable<Business.Accounting.ProductPriceUpdateBusiness?> source, List<Entities.Accounting.ProductPriceUpdate?>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync( contextGuid,  this, destination, tranName, (short)MapperTake.Deep);
            }

            public Task<List<Business.Accounting.ProductPriceUpdateBusiness?>?> MapListAsync(string contextGuid, IEnumerable<Entities.Accounting.ProductPriceUpdate?> source,List<Business.Accounting.ProductPriceUpdateBusiness?>? destination=null ,string tranName="" ,CancellationToken token =default)
            {
                return source.MapListAsync(contextGuid, this, destination ,tranName , (short)MapperTake.Deep);
            }
            #endregion
        

         

        }
    }
}
