/*
 * Stores selected product-group headers and their detail rows through an Entity Framework context
 * looked up by transaction name. Reads load the header entity, map it to the business object with
 * the nested mapper, then attach the details that the detail repository loads by the header Guid.
 * Saves map the business object to an entity, add or update it, then delete every stored detail
 * for that Guid before saving the new detail list, so details are replaced rather than merged.
 * Writes require a transaction name, while reads without one dispose the context they obtained.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Selection.ProductGroup;
using EntityCache.Core.Repository.Accounting.Selection.ProductGroup;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Selection.ProductGroup;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Selection.ProductGroup
{
    internal class PrdGroupSelectedListPersistenceRepository : PersistenceRepository<PrdGroupSelectedListBusiness, ProductGroupSelected>,
        IPrdGroupSelectedListRepository
    {
        #region Variables

        private bool _isDisposed;
        /// <summary>
        /// Built on the same ContextHolder as this repository, so detail work runs in the header's
        /// transaction; Dispose releases it and sets it to null.
        /// </summary>
        private PrdGroupSelectedDetListPersistenceRepository _detRepo;

        #endregion

        #region Properties
        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// Synchronous mapping is not supported, so callers must go through the async mappers.
        /// </summary>
        public override IItemMapper<ProductGroupSelected, PrdGroupSelectedListBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();

        /// <summary>
        /// One mapper instance serves both directions because it implements both mapping
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<ProductGroupSelected, PrdGroupSelectedListBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<PrdGroupSelectedListBusiness, ProductGroupSelected> MapToDatabase => Mapper;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        #endregion

        #region Methods
        public PrdGroupSelectedListPersistenceRepository(ContextHolder db) : base(db)
        {
            _detRepo = new PrdGroupSelectedDetListPersistenceRepository(db);
        }

        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, Int16 tryCount, CancellationToken token, String tranName)
        {
            // Writes must join a named transaction; a null or empty name throws before any
            // database work.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var jm = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();

            try
            {
                var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
                var entity = await dbContext.ProductGroupSelected.FirstOrDefaultAsync(w => w.Guid == item, token);
                // An unknown Guid is not an error: the result comes back empty and the detail rows
                // are left untouched.
                if (entity == null)
                    return ret;

                // EF's Remove only marks the tracked entity as Deleted; the row is deleted when
                // the context is saved.
                dbContext.ProductGroupSelected.Remove(entity);

                // Details are removed by header Guid, and a failed detail result is returned in
                // place of this method's own result.
                var retDirect = await _detRepo.RemoveAsync(item, tryCount, token, tranName);
                if (retDirect.HasError)
                    return retDirect;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and folded into the result instead of being rethrown.
                Log.Error(ex,"");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        public override async Task<PrdGroupSelectedListBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            using var jm = new JaegerMonitor();

            // The context is fetched before the try, so the finally block can dispose it; a
            // failure here propagates unlogged.
            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
            try
            {
                var entity = await dbContext.ProductGroupSelected.FirstOrDefaultAsync(x => x.Guid == guid, token);
                if (entity == null)
                    return null;

                // The mapper stamps this repository's ContextGuid on the business object and marks
                // it ORIGINAL.
                var ret = await MapFromDatabase.MapAsync(ContextGuid, entity, tranName: tranName, token: token);

                // The null guard only matters if the mapper returns null, and the mapper returns
                // null only for a null source.
                ret?.AddRangeToDetList(await _detRepo.GetAllAsync(ret.Guid, token, tranName));

                return ret;
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
            finally
            {
                // With no transaction name the context belongs to this call and is disposed; a
                // named context stays open for its transaction.
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync();
            }
        }

        public override async Task<ReturnedSaveFuncInfo> SaveAsync(PrdGroupSelectedListBusiness item, Int16 tryCount, CancellationToken token, String tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var jm = new JaegerMonitor();

            ReturnedSaveFuncInfo ret = new();

            try
            {
                // The Guid is assigned before mapping so the header and its details share one key;
                // the caller's object is changed in place.
                if (item.Guid == Guid.Empty)
                    item.Guid = Guid.NewGuid();

                var res = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);
                var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);
                // The entity is inserted or updated by its Guid, and the outcome is merged into
                // ret.
                ret.AddReturnedValue(await dbContext.AddOrUpdateAsync(res, res.Guid));

                // Delete-then-insert: if the stored details are A and B and DetList holds only C,
                // only C remains. A null DetList passes null to the detail save.
                ReturnedSaveFuncInfo operation = await _detRepo.RemoveAsync(item.Guid, tryCount, token, tranName);
                operation.AddReturnedValue(await _detRepo.SaveAsync(item.DetList?.ToList(), item.Guid, tryCount, token, tranName));
                // On a detail error the detail result is returned and the header result is
                // dropped; on success only the header result goes back.
                if (operation.HasError)
                    return operation;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                // Any exception becomes a fresh failed result that wraps it, discarding what ret
                // had gathered.
                return new ReturnedSaveFuncInfo(ex);
            }

            return ret;
        }

        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<PrdGroupSelectedListBusiness> items, Int16 tryCount, CancellationToken token, String tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using var jm = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();

            try
            {
                // Items are saved one at a time in order, and the loop stops at the first failure;
                // items saved before it stay written in the transaction.
                foreach (var itm in items)
                {
                    ret.AddReturnedValue(await SaveAsync(itm, tryCount, token, tranName));
                    if (ret.HasError)
                        return ret;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                return new ReturnedSaveFuncInfo(ex);
            }

            return ret;
        }

        public override async Task<IEnumerable<PrdGroupSelectedListBusiness>> GetAllAsync(CancellationToken token, string tranName)
        {
            using var jm = new JaegerMonitor();

            var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName);

            try
            {
                // The whole table is read with no filter.
                var res = dbContext.ProductGroupSelected;
                var business = await MapFromDatabase.MapListAsync(ContextGuid, res, tranName: tranName, token: token);

                if (business != null && business.Any())
                {
                    foreach (var prdSelected in business)
                    {
                        // Details are queried separately for each header, so N headers cost N
                        // extra queries.
                        var det = await _detRepo.GetAllAsync(prdSelected.Guid, token, tranName);
                        if (det != null && det.Any())
                        {
                            // Headers with no details keep an empty detail list.
                            prdSelected.AddRangeToDetList(det);
                        }
                    }
                }
                return business;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync();
            }
        }

        /// <summary>
        /// The _isDisposed flag lets repeated calls return early; the detail repository is disposed
        /// before the shared holder, and errors are logged, not thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                _detRepo?.Dispose();
                _detRepo = null;

                this.dbContext?.Dispose();
                this.dbContext = null;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
            }
        }

        #endregion

        #region Subclass
        /// <summary>
        /// Maps in both directions between the business object and the entity, field by field,
        /// without touching details.
        /// </summary>
        private class mapper : IItemAsyncMapper<PrdGroupSelectedListBusiness, ProductGroupSelected>, IItemAsyncMapper<ProductGroupSelected, PrdGroupSelectedListBusiness>
        {
            public Task<ProductGroupSelected> MapAsync(string contextGuid, PrdGroupSelectedListBusiness source, ProductGroupSelected destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source maps to null rather than an empty entity.
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new();
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    // A null Code or Description is stored as an empty string, but Title is copied
                    // as is, null included.
                    destination.Code = source.Code ?? "";
                    destination.Title = source.Title;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Description = source.Description ?? "";
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<PrdGroupSelectedListBusiness> MapAsync(string contextGuid, ProductGroupSelected source, PrdGroupSelectedListBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new PrdGroupSelectedListBusiness(contextGuid);
                    }

                    // This is set again here so a destination passed in by the caller also carries
                    // the current context Guid.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    // Code and Description are copied unchanged, so empty strings written on save
                    // come back empty, not null.
                    destination.Code = source.Code;
                    destination.Title = source.Title;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Description = source.Description;
                    // Objects freshly loaded from the database are marked unchanged.
                    destination.ChangeStatus = EntityChangeSt.ORIGINAL;
                }
                catch (Exception ex)
                {
                    Log.Error(ex,"");
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<List<ProductGroupSelected>> MapListAsync(string contextGuid, IEnumerable<PrdGroupSelectedListBusiness> source, List<ProductGroupSelected> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                // List mapping is delegated to MapperUtilities, which is given this mapper for the
                // items.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<PrdGroupSelectedListBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductGroupSelected> source, List<PrdGroupSelectedListBusiness> destination = null,
                string tranName = "", CancellationToken token = default)
            {
                // The entity-to-business direction uses the same helper with this mapper as the
                // item mapper.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
        #endregion
    }
}
