/*
 * Loads and saves product attributes and their values through an Entity Framework Core context
 * obtained for a transaction name. Reads map a ProductAttribute row into a business object with
 * the nested Mapper, then fetch the attribute's values through a separate value repository and
 * attach them when there are any. SaveAsync needs a transaction name. It writes the master row
 * first, queues stored values that are absent from the incoming list for removal, and then saves
 * the remaining values through the same value repository and transaction name. Read methods
 * dispose their context only when no transaction name is given.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.ProductAttrebutes;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.ProductAttributes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Abstract base for product attribute persistence: subclasses supply GetAllValueAsync, while
    /// master reads, saves, listing and ordinal lookup are shared here.
    /// </summary>
    internal abstract class ProductAttributeBasePersistenceRepository : PersistenceRepository<ProductAttributeBusiness, ProductAttribute>
        , IProductAttributeRepository
    {
        /// <summary>
        /// Left to subclasses; returns value report rows for attributes under the given transaction
        /// name.
        /// </summary>
        public abstract Task<IEnumerable<ProductAttributeValueReportBusiness>> GetAllValueAsync(CancellationToken token, string tranName);
        #region Property
        /// <summary>
        /// Set to true because ProductAttribute rows carry a Status field, which the mapper copies
        /// both ways and GetAllModelAsync can filter on.
        /// </summary>
        public override bool HasStatus => true;

        /// <summary>
        /// Set to true because ProductAttribute rows carry a Modified field, which the mapper
        /// copies both ways.
        /// </summary>
        public override bool HasModified => true;

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Both mapping properties return the same Mapper instance, and after Dispose both return
        /// null because the field is cleared.
        /// </summary>
        public override IItemAsyncMapper<ProductAttribute, ProductAttributeBusiness> MapFromDatabase => mapper;

        public override IItemAsyncMapper<ProductAttributeBusiness, ProductAttribute> MapToDatabase => mapper;

        private Mapper mapper { get; set; } = new Mapper();
        #endregion

        #region Constructor
        /// <summary>
        /// Value repository built from the same ContextHolder, so values are read and saved with
        /// the same transaction names as their master attribute.
        /// </summary>
        private ProductAttributeValuePersistenceRepository _detRepo;
        public ProductAttributeBasePersistenceRepository(ContextHolder db) : base(db)
        {
            this._detRepo = new ProductAttributeValuePersistenceRepository(db);

        }

        #endregion

        /// <summary>
        /// The IsDisposed flag makes later calls no-ops, so base.Dispose runs at most once. Any
        /// exception is logged and not rethrown.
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
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Looks the attribute up by primary key and returns null when no row matches. Otherwise it
        /// maps the row and attaches the attribute's values, loaded by the same guid, only when at
        /// least one value exists.
        /// </summary>
        public override async Task<ProductAttributeBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext context = (Acc_ModelContext)dbcontext;
            try
            {
                ProductAttribute model = await context.ProductAttributes.FindAsync(guid).ConfigureAwait(false);
                if (model is null)
                    return null;


                var mappedData = await MapFromDatabase.MapAsync(ContextGuid, model, null, tranName, token).ConfigureAwait(false);

                var detailLst = await _detRepo.GetAllAsync(guid, token, tranName).ConfigureAwait(false);
                if (detailLst != null && detailLst.Any())
                {
                    await mappedData.AddDetailListAsync(detailLst, token).ConfigureAwait(false);
                }
                return mappedData;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Errors whose message contains either phrase reach callers as a plain
                // OperationCanceledException. Any other error is logged and rethrown unchanged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // A context obtained without a transaction name is disposed here. With a name it
                // is left open for later calls that use the same transaction.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Finds the first attribute whose Name equals name. No ordering is applied, so if names
        /// repeat, the row returned is whichever one the database yields first. Values are then
        /// loaded by that row's Guid.
        /// </summary>
        public async Task<ProductAttributeBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext context = (Acc_ModelContext)dbcontext;
            try
            {
                // The token is passed to the query, so cancelling it ends the lookup with an
                // OperationCanceledException, which the first catch rethrows.
                ProductAttribute model = await context.ProductAttributes.FirstOrDefaultAsync(q => q.Name == name, token).ConfigureAwait(false);
                if (model is null)
                    return null;

                var mappedData = await MapFromDatabase.MapAsync(ContextGuid, model, null, tranName, token).ConfigureAwait(false);

                var detailLst = await _detRepo.GetAllAsync(model.Guid, token, tranName).ConfigureAwait(false);
                if (detailLst != null && detailLst.Any())
                {
                    await mappedData.AddDetailListAsync(detailLst, token).ConfigureAwait(false);
                }
                return mappedData;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// A null or empty tranName throws ArgumentNullException before any work. The master row
        /// and its values are written within the named transaction, and nothing is committed here.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ProductAttributeBusiness item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            using JaegerMonitor checkstate = new JaegerMonitor();
            try
            {
                BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                Acc_ModelContext context = (Acc_ModelContext)dbcontext;
                var model = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);

                // Inserts or updates the row keyed by model.Guid and merges the outcome into res.
                // On error, res is returned before any value is removed or saved.
                res.AddReturnedValue(await context.AddOrUpdateAsync(model, model.Guid).ConfigureAwait(false));

                if (res.HasError)
                    return res;

                #region Remove
                // The query stays deferred, and Any sends a separate query that checks whether the
                // attribute has stored values at all.
                var det = context.ProductAttributeValue.Where(q => q.MasterGuid == item.Guid);
                if (det != null && det.Any())
                {
                    // Example: stored values A, B and C with an incoming DetailList of B and D
                    // give the id list [B, D]. A and C are removed, and B and D go to the value
                    // repository.
                    var existGuidList = item.DetailList?.Select(q => q.Guid)?.ToList() ?? new List<Guid>();
                    // Removal also runs when the incoming DetailList is null or empty, and then
                    // every stored value of the attribute is removed.
                    // The query stays deferred, so the id list is sent to the database as a
                    // filter. Stored values whose Guid is missing from DetailList are queued
                    // for removal in the shared transaction context, and nothing is committed
                    // here.
                    var removeLst = det.Where(q => !existGuidList.Contains(q.Guid));
                    // RemoveRange enumerates the filtered query, loads the matching rows and marks
                    // them deleted in the context.
                    if (removeLst != null && removeLst.Any())
                        context.ProductAttributeValue.RemoveRange(removeLst);
                }
                #endregion


                // Remaining values are saved only when the master row saved without error and
                // DetailList has items. An empty list adds no rows.
                if (res.HasError == false && item.DetailList?.Any() == true)
                {
                    // Passes item.Guid as the master key and the same tranName, so the value
                    // writes happen in the master row's transaction and their result is merged
                    // into res.
                    res.AddReturnedValue(await _detRepo.SaveAsync(item.DetailList?.ToList(), item.Guid, token, tranName).ConfigureAwait(false));
                }
            }
            catch (ThreadAbortException)
            {
                // Rethrown unchanged, with no logging and no entry in res.
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // The error is logged and recorded in res, but it is then rethrown, so a caller
                // receives the exception, not res.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
                throw;
            }
            // Reached only without exceptions. res holds the master save result and, when values
            // were saved, their result too.
            return res;
        }

        /// <summary>
        /// Lists attributes as report rows, filtered by Status only when status has a value. A null
        /// status returns every row.
        /// </summary>
        public async Task<IEnumerable<ProductAttributeReportBusiness>> GetAllModelAsync(bool? status, CancellationToken token, string tranName)
        {
            BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext context = (Acc_ModelContext)dbcontext;
            using JaegerMonitor checkstate = new JaegerMonitor();
            try
            {
                IQueryable<ProductAttribute> query = context.ProductAttributes;
                if (status.HasValue)
                    query = query?.Where(q => q.Status == status.Value);

                // Any runs its own query before the list query. When no row matches, the method
                // returns null rather than an empty list.
                if (query?.Any() == true)
                    return await query.Select(q => new ProductAttributeReportBusiness
                    {
                        Guid = q.Guid,
                        Status = q.Status,
                        Modified = q.Modified,
                        Name = q.Name,
                        Ordinal = q.Ordinal,
                        Slug = q.Slug
                    }).ToListAsync(token).ConfigureAwait(false);

                return null;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns one more than the largest stored Ordinal. For example, stored ordinals 3 and 7
        /// give 8. The result is cast to short.
        /// </summary>
        public async Task<short> GetNextOrdinalAsync(CancellationToken token, string tranName)
        {
            BaseModelContext dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            Acc_ModelContext context = (Acc_ModelContext)dbcontext;
            using JaegerMonitor checkstate = new JaegerMonitor();
            try
            {
                // Sorting descending and taking the first value reads the maximum with one query.
                // With no rows, FirstOrDefault yields the type's default value.
                var maxOrdinal = await context.ProductAttributes
                                              .OrderByDescending(x => x.Ordinal)
                                              .Select(x => x.Ordinal)
                                              .FirstOrDefaultAsync(token).ConfigureAwait(false);

                return (short)(maxOrdinal + 1);
            }
            catch (ThreadAbortException)
            {
                // Rethrown unchanged, before the general handler can log it or translate it by
                // message.
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Same rule as the read methods: the context is disposed only when no transaction
                // name was given.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Copies the six scalar fields between the business object and the database entity in both
        /// directions. Values are never mapped here, because the repository loads and saves them
        /// separately.
        /// </summary>
        private class Mapper :
          IItemAsyncMapper<ProductAttributeBusiness,
            ProductAttribute>,
          IItemAsyncMapper<ProductAttribute,
            ProductAttributeBusiness>
        {
            /// <summary>
            /// A null source yields null. Otherwise the given destination is filled, or a new
            /// entity is created when none is passed. Guid, Modified, Name, Status, Ordinal and
            /// Slug are overwritten.
            /// </summary>
            public Task<ProductAttribute> MapAsync(string contextGuid, ProductAttributeBusiness source, ProductAttribute destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new ProductAttribute();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Ordinal = source.Ordinal;
                    destination.Slug = source.Slug;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// A null source yields null. When no destination is given, a new business object is
            /// created with contextGuid, and the six fields are then copied from the row.
            /// </summary>
            public Task<ProductAttributeBusiness> MapAsync(string contextGuid, ProductAttribute source, ProductAttributeBusiness destination, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                        destination = new ProductAttributeBusiness(contextGuid);


                    // Set even on a destination passed in by the caller, so a reused object always
                    // takes the current context id.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Ordinal = source.Ordinal;
                    destination.Status = source.Status;
                    destination.Slug = source.Slug;
                    // Every business object built from a database row starts with ChangeStatus set
                    // to NotChanged, even when the destination object was passed in.
                    destination.ChangeStatus = EntityChangeSt.NotChanged;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// Maps each business item to an entity by delegating to MapperUtilities with this
            /// mapper, contextGuid, destination and tranName.
            /// </summary>
            public Task<List<ProductAttribute>> MapListAsync(string contextGuid, IEnumerable<ProductAttributeBusiness> source, List<ProductAttribute> destination = null, string tranName = "", CancellationToken token = default)
              => MapperUtilities.MapListAsync(source,
                    contextGuid,
                    this,
                    destination
                    , tranName
                    );
            /// <summary>
            /// Maps each row to a business object through MapperUtilities with this mapper, so
            /// every mapped item starts with ChangeStatus set to NotChanged.
            /// </summary>
            public Task<List<ProductAttributeBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductAttribute> source, List<ProductAttributeBusiness> destination, string tranName = "", CancellationToken token = default)
              => MapperUtilities.MapListAsync(source,
                    contextGuid,
                    this,
                    destination
                    , tranName
                    );
        }
    }
}
