/*
 * Loads and saves the detail rows of a discount coupon, together with each detail's relation rows,
 * between the database and the business objects. Reading fills a given master object: every detail
 * row of that master is mapped into a new business detail, its relation entities are loaded
 * through the relation repository, and the detail is then added to the master. Saving takes the
 * full incoming detail set for one master. It removes the relation rows of details that are no
 * longer in the set, then rewrites each incoming detail with its relations. The nested mapper
 * copies the same fields in both directions, and the relation repository shares this repository's
 * context holder.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Core.Repository.Accounting.DiscountCoupon;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.DiscountCoupon
{
    /// <summary>
    /// Repository for coupon detail rows; each detail also owns relation rows kept by a second
    /// repository, so every read and write here goes through both.
    /// </summary>
    internal class CouponDiscountDetailPersistenceRepository : PersistenceMasterRepository<CouponDiscountDetailBusiness, CouponDiscountDetail>
        , ICouponDiscountDetailRepository
    {
        #region Properties
        /// <summary>
        /// Own disposal flag, set once by Dispose; it is combined with the base flag in IsDisposed.
        /// </summary>
        bool _isDisposed;
        /// <summary>
        /// Relation repository built on the same context holder in the constructor; this class owns
        /// it and disposes it in Dispose.
        /// </summary>
        CouponDiscountEntityRelationPersistenceRepository _detRepo;
        public override IItemAsyncMapper<CouponDiscountDetail, CouponDiscountDetailBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<CouponDiscountDetailBusiness, CouponDiscountDetail> MapToDatabase => Mapper;
        /// <summary>
        /// True when either this instance or its base has been disposed; GetAllAsync checks it
        /// before touching the database.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        /// <summary>
        /// One mapper instance serves both mapping directions; Dispose sets it to null, so
        /// MapFromDatabase and MapToDatabase return null after disposal.
        /// </summary>
        mapper Mapper { get; set; } = new mapper();
        #endregion
        #region constructor
        public CouponDiscountDetailPersistenceRepository(ContextHolder db) : base(db)
        {
            _detRepo = new CouponDiscountEntityRelationPersistenceRepository(db);
        }
        #endregion
        #region Methods
        #region Dispose
        /// <summary>
        /// Can be called more than once: the flag is set before any teardown, so a second call
        /// returns at once. Any exception during teardown is logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                this.Mapper = null;
                this._detRepo?.Dispose();
                this._detRepo = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        #endregion
        #region Base methods
        #region GetAll
        public override Task<List<CouponDiscountDetailBusiness>> GetAllAsync(Guid MasterGuid, CancellationToken token, string tranName)
        {
            // The Guid-only overload always throws; callers must use the overload below, which
            // needs the master object because details are attached to it and not returned.
            throw new NotImplementedException("please use another overLoad");
        }
        /// <summary>
        /// Fetch List Of CouponDiscountDetail from Database, Store it in CouponDiscountDetailBusiness and Add into master
        /// </summary>
        /// <param name="master"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        /// <exception cref="ObjectDisposedException"></exception>
        public async Task GetAllAsync(CouponDiscountBusiness master, CancellationToken token, string tranName)
        {
            // Fails fast after disposal, before a context is taken.
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using (JaegerMonitor item = new JaegerMonitor(methodName: nameof(GetAllAsync)))
            {
                // When tranName is empty the context belongs to this call and is disposed in
                // finally; with a transaction name it stays open for the transaction's later
                // calls.
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName: tranName, memberName: nameof(GetAllAsync))
                    .ConfigureAwait(false);
                try
                {
                    var q = await context.CouponDiscountDetail.Where(x => x.MasterGuid == master.Guid)
                        .ToListAsync(token).ConfigureAwait(false);
                    // q is a loaded list and is never null; an empty result adds no details to the
                    // master.
                    if (q != null)
                        foreach (CouponDiscountDetail det in q)
                        {
                            // A fresh business detail is created by the factory for this master,
                            // and the row is mapped into it. The reverse mapper rejects a null
                            // destination, so the factory result must not be null.
                            var detmodel = await MapFromDatabase.MapAsync(contextGuid: Context.Guid,
                                    source: det, 
                                    destination: await EntityCache.Business.Accounting.DiscountCoupon.CouponDiscountDetailBusiness.CouponDetailFactoryAsync(ContextGuid, master, token, tranName), 
                                    tranName: tranName, 
                                    token: token)
                                .ConfigureAwait(false);
                            // Relation rows are loaded per detail Guid, one query for each detail.
                            // With two detail rows, this runs two relation loads after the detail
                            // query.
                            var entities = await _detRepo.GetAllAsync(det.Guid, token, tranName).ConfigureAwait(false);
                            if (entities != null && entities.Any())
                                foreach (var entity in entities)
                                    await detmodel.AddEntityAsync(entity, token).ConfigureAwait(false);
                            // The detail is added to the master only after its relation entities
                            // are attached, so the master never holds a half-filled detail.
                            await master.AddCouponDetailListAsync(detmodel, token).ConfigureAwait(false);
                        }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation passes through unchanged, without being logged.
                    throw;
                }
                catch (Exception ex)
                {
                    // Errors whose message contains either of these two fixed texts are surfaced
                    // as cancellation. Every other error is logged and rethrown with its original
                    // stack.
                    if (ex.Message.Contains("Operation cancelled by user.")
                        || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
                finally
                {
                    // Runs on success and on failure, so a context owned by this call is released
                    // in every case.
                    if (string.IsNullOrEmpty(tranName))
                        await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Convert CouponDiscountDetailBusiness(model) to CouponDiscountDetail(entity) and Check Exist of Row Id in DB if Added or Modified
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(IEnumerable<CouponDiscountDetailBusiness> items, Guid masterGuid, CancellationToken token, string tranName)
        {
            // A transaction name is required. Saving deletes and rewrites rows in several steps,
            // and the context fetched below is not disposed here.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using (JaegerMonitor item = new JaegerMonitor(methodName: nameof(SaveAsync)))
            {
                var ret = new ReturnedSaveFuncInfo();
                // The Guid check runs before the try block, so an empty Guid raises an exception
                // to the caller instead of being added to the returned result. A null items list
                // passes this check.
                if (items?.Any(p => p.Guid == Guid.Empty) == true)
                {
                    throw new ArgumentException($"one or more items in list contains empty value for field {nameof(CouponDiscountDetailBusiness.Guid)}");
                }
                try
                {
                    // With null or empty items nothing is changed, not even the removal of rows
                    // absent from the set, and an empty result is returned.
                    if (items?.Any() == true)
                    {
                        var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName: tranName, memberName: nameof(SaveAsync))
                            .ConfigureAwait(false);
                        {
                            #region Remove List
                            // Detail rows of this master whose Guid is absent from the incoming
                            // items; their relation rows are removed first, since they no longer
                            // belong to the new set. The query is run and loaded into a list
                            // before any removal starts.
                            var list = await context.CouponDiscountDetail.Where(q => q.MasterGuid == masterGuid)
                                .Select(q => q.Guid)
                                .Where(q => !items.Select(q => q.Guid).Contains(q))
                                .ToListAsync(token).ConfigureAwait(false);
                            // Worked case: the database holds details A, B and C for the master
                            // and the items hold B and D. Then list is {A, C}, and the relation
                            // rows of A and C are removed here.
                            if (list?.Any() == true)
                            {
                                foreach (Guid guid in list)
                                {
                                    ret.AddReturnedValue(await this._detRepo.RemoveRangeAsync(guid, token, tranName).ConfigureAwait(false), ignoreStates: ReturnedState.MessageSuccessfullyRemoved);
                                }
                            }
                            // Stops before any incoming item is written if a removal reported an
                            // error.
                            if (ret.HasError) return ret;
                            #endregion

                            foreach (CouponDiscountDetailBusiness p in items)
                            {
                                // All existing relation rows of this detail are dropped first. The
                                // relations saved below then replace them completely instead of
                                // being merged. For a new detail such as D this removes nothing.
                                ret.AddReturnedValue(await this._detRepo.RemoveRangeAsync(p.Guid, token, tranName).ConfigureAwait(false), ignoreStates: ReturnedState.MessageSuccessfullyRemoved);
                                // Each step checks for an error and returns at once, so later
                                // items stay unprocessed. The caller's transaction decides what
                                // happens to the writes already made.
                                if (ret.HasError)
                                    return ret;

                                // The caller's business object is changed in place, so every saved
                                // detail points at the given master whatever value it held before.
                                p.MasterGuid = masterGuid;
                                var detEntity = await MapToDatabase.MapAsync(
                                    contextGuid: ContextGuid,
                                    source: p,
                                    tranName: tranName
                                    , token: token).ConfigureAwait(false);
                                // Inserts or updates the detail keyed by its Guid. For B this
                                // updates the existing row, and for D it adds a new one.
                                ret.AddReturnedValue(await context.AddOrUpdateAsync(detEntity, detEntity.Guid).ConfigureAwait(false), ignoreStates: ReturnedState.MessageSuccessfullyRemoved);
                                if (ret.HasError)
                                    return ret;

                                // Collects relations from the four lists in a fixed order: product
                                // groups, products, customer groups, customers. Null or empty
                                // lists are skipped.
                                var entities = new List<CouponDiscountEntityRelationBusiness>();
                                if (p?.ProductGroupList?.Any() == true)
                                    entities.AddRange(p.ProductGroupList);

                                if (p?.ProductList?.Any() == true)
                                    entities.AddRange(p.ProductList);

                                if (p?.CustomerGroupList?.Any() == true)
                                    entities.AddRange(p.CustomerGroupList);

                                if (p?.CustomerList?.Any() == true)
                                    entities.AddRange(p.CustomerList);

                                // When all four lists are empty no save call is made. Because of
                                // the removal above, the detail then ends with no relation rows.
                                if (entities != null && entities.Any())
                                    ret.AddReturnedValue(await this._detRepo.SaveRangeAsync(entities, token, tranName).ConfigureAwait(false), ignoreStates: ReturnedState.MessageSuccessfullyRemoved);
                                if (ret.HasError)
                                    return ret;
                            }
                        }
                    }
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Exceptions other than thread abort are logged and returned inside the result
                    // rather than thrown, including cancellation raised during the save.
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        #endregion
        #endregion
        #region mapper
        /// <summary>
        /// Copies the detail's stored fields between the business and database types. Both
        /// directions copy the same sixteen properties.
        /// </summary>
        private class mapper : IItemAsyncMapper<CouponDiscountDetailBusiness, CouponDiscountDetail>,
            IItemAsyncMapper<CouponDiscountDetail, CouponDiscountDetailBusiness>
        {
            public Task<CouponDiscountDetail> MapAsync(string contextGuid, CouponDiscountDetailBusiness source, CouponDiscountDetail destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source maps to a null result and leaves the passed destination
                    // untouched.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // A database entity is created when none is supplied, which is how SaveAsync
                    // calls this mapper.
                    if (destination == null)
                    {
                        destination = new CouponDiscountDetail();
                    }
                    destination.Guid = source.Guid;
                    destination.AmountCoupon = source.AmountCoupon;
                    destination.MinBuy = source.MinBuy;
                    destination.MaxBuy = source.MaxBuy;
                    destination.MaxDiscountPrice = source.MaxDiscountPrice;
                    destination.EnDiscountType = source.EnDiscountType;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.MasterGuid = source.MasterGuid;
                    destination.GiftGuid = source.GiftGuid;
                    destination.CustomerContains = source.CustomerContains;
                    destination.ProductContains = source.ProductContains;
                    destination.GardeshAffectiveDays = source.GardeshAffectiveDays;
                    destination.GardeshStartPrice = source.GardeshStartPrice;
                    destination.GardeshEndPrice = source.GardeshEndPrice;
                    destination.MinBuyQuantity = source.MinBuyQuantity;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                { throw; }
                catch (Exception ex)
                {
                    // Uses the same message-based conversion to cancellation as GetAllAsync.
                    if (ex.Message.Contains("Operation cancelled by user.")
                        || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }
            /// <summary>
            /// Unlike the other direction, this one needs a supplied destination, because business
            /// details are created by the factory with their master.
            /// </summary>
            public Task<CouponDiscountDetailBusiness> MapAsync(string contextGuid, CouponDiscountDetail source, CouponDiscountDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                if(destination == null)
                {
                    // This check sits outside the try block, so the exception reaches the caller
                    // without being logged.
                    throw new NullReferenceException("Please New kon destination re");
                }
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // Only this direction sets ContextGuid; the database entity has no such field
                    // to carry.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.AmountCoupon = source.AmountCoupon;
                    destination.MinBuy = source.MinBuy;
                    destination.MaxBuy = source.MaxBuy;
                    destination.MaxDiscountPrice = source.MaxDiscountPrice;
                    destination.EnDiscountType = source.EnDiscountType;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.MasterGuid = source.MasterGuid;
                    destination.GiftGuid = source.GiftGuid;
                    destination.CustomerContains = source.CustomerContains;
                    destination.ProductContains = source.ProductContains;
                    destination.GardeshAffectiveDays = source.GardeshAffectiveDays;
                    destination.GardeshStartPrice = source.GardeshStartPrice;
                    destination.GardeshEndPrice = source.GardeshEndPrice;
                    destination.MinBuyQuantity = source.MinBuyQuantity;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.")
                        || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    else
                    {
                        WebErrorLog.Instance.StartLog(ex);
                        throw;
                    }
                }
            }
            public Task<List<CouponDiscountDetail>> MapListAsync(string contextGuid, IEnumerable<CouponDiscountDetailBusiness> source, List<CouponDiscountDetail> destination = null, string tranName = "", CancellationToken token = default)
            {
                // List mapping is delegated to the shared utility, which calls back into this
                // mapper for each element.
                return MapperUtilities.MapListAsync(source: source, contextGuid: contextGuid, mapper: this, destination: destination, tranName: tranName);
            }
            public Task<List<CouponDiscountDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<CouponDiscountDetail> source, List<CouponDiscountDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source: source, contextGuid: contextGuid, mapper: this, destination: destination, tranName: tranName);
            }
        }
        #endregion
        #endregion
    }
}
