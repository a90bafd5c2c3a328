/*
 * Persists the links between a discount coupon and the TafsilGuid values that use it, in the
 * Acc_ModelContext table CouponDiscountUsages, keyed by the CouponGuid and TafsilGuid pair. Saves
 * go through the nested mapper to build entities, then through AddOrUpdateAsync on the context
 * obtained for the named transaction. SaveRangeAsync treats its input as the complete set for one
 * coupon: it reads the current rows with GetAllAsync, marks the missing ones for removal, then
 * upserts the rest. Reads map rows back to business objects with the same mapper instance.
 */
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Core;
using JallaLio.Model;
using JallaLio.Persistence;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Core.Repository.Accounting.DiscountCoupon;
using PacketParser;
using System.Threading;
using JallaLio;
using Microsoft.EntityFrameworkCore;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.DiscountCoupon
{
    /// <summary>
    /// Repository for coupon usage rows; both mapping directions and the save and read paths share
    /// one context holder passed to the base class.
    /// </summary>
    internal class CouponDiscountUsagesPersistenceRepository : PersistenceNoGuidRepository<CouponDiscountUsagesBusiness, CouponDiscountUsages>
        , ICouponDiscountUsagesRepository
    {

        /// <summary>
        /// Guards Dispose so a second call returns before touching the mapper or the base again.
        /// </summary>
        private bool _isDisposed;

        #region Constructor
        /// <summary>
        /// One mapper object serves as both MapFromDatabase and MapToDatabase, since it implements
        /// both directions.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public CouponDiscountUsagesPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        public override IItemAsyncMapper<CouponDiscountUsages, CouponDiscountUsagesBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<CouponDiscountUsagesBusiness, CouponDiscountUsages> MapToDatabase => Mapper;
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;

                // After this, MapFromDatabase and MapToDatabase return null, so no mapping can run
                // on a disposed repository.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // Failures while disposing are logged, not rethrown.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Reports disposed if either this class or the base class has been disposed.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        #endregion


        #region Save
        // One usage, upserted on its coupon and account pair like each item of SaveRangeAsync (no removals).
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(CouponDiscountUsagesBusiness item, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            // The shared context is cast to Acc_ModelContext to reach its CouponDiscountUsages set
            // and AddOrUpdateAsync.
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var model = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
            return await dbcontext.AddOrUpdateAsync(model, model.CouponGuid, model.TafsilGuid).ConfigureAwait(false);
        }
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<CouponDiscountUsagesBusiness> items, CancellationToken token, string tranName)
        {
            // A transaction name is required because removals and upserts must run on the same
            // transaction context.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using JaegerMonitor monitor = new(nameof(SaveRangeAsync));

            var res = new ReturnedSaveFuncInfo();
            try
            {
                // A null or empty list returns an empty result and removes nothing, so an empty
                // list does not clear a coupon's existing usages.
                if (items?.Any() != true)
                    return res;


                // All items must share one CouponGuid; the exception is caught below, logged and
                // returned inside the result rather than thrown to the caller.
                if (items.GroupBy(q => q.CouponGuid).Count() > 1)
                    throw new ArgumentException($"CouponDiscountUsages for Another Coupon");

                var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                // Because tranName is non-empty here, GetAllAsync leaves the shared context open
                // instead of disposing it.
                var allList = await GetAllAsync(items.First().CouponGuid, token, tranName).ConfigureAwait(false);
                if (allList != null && allList.Any())
                {
                    var allexpenseGuids = allList.Select(q => q.TafsilGuid).ToList();

                    var detailGuids = items.Select(q => q.TafsilGuid).ToList() ?? new List<Guid>();
                    // Example: stored TafsilGuid values A, B, C and items B, D give removals A and
                    // C; B and D are then upserted, so B is updated and D is added.
                    var removeItemsGuids = allexpenseGuids.Where(q => !detailGuids.Contains(q));
                    if (removeItemsGuids?.Any() == true)
                    {
                        var couponGuid = items.First().CouponGuid;
                        foreach (var itemGuid in removeItemsGuids)
                        {
                            // Each row to remove is loaded by its coupon and TafsilGuid pair; a
                            // row no longer found is skipped.
                            var entity = await dbcontext.CouponDiscountUsages
                                .FirstOrDefaultAsync(q => q.CouponGuid == couponGuid && q.TafsilGuid == itemGuid, token)
                                .ConfigureAwait(false);
                            if (entity != null)
                                dbcontext.Remove(entity);
                        }
                    }
                }

                foreach (var item in items)
                {
                    // Null entries are skipped rather than mapped.
                    if (item is null)
                        continue;

                    var model = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);

                    // Each upsert result is merged into res, so one result reports every item's
                    // outcome.
                    res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(model, model.CouponGuid, model.TafsilGuid).ConfigureAwait(false));
                }
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }


        #endregion
        /// <summary>
        /// Returns null, not an empty list, when the coupon has no usage rows.
        /// </summary>
        public async Task<IEnumerable<CouponDiscountUsagesBusiness>> GetAllAsync(Guid couponGuid, CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var list = await dbcontext.CouponDiscountUsages.Where(q => q.CouponGuid == couponGuid).ToListAsync(token).ConfigureAwait(false);
                if (list?.Any() != true)
                {
                    return default;
                }
                return await MapFromDatabase.MapListAsync(ContextGuid, list, null, tranName, token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // The exception is logged and then rethrown to the caller.
                throw;
            }
            finally
            {
                // Without a transaction name the context was opened just for this read and is
                // disposed here; with one, the caller's transaction keeps it.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync(nameof(GetAllAsync)).ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Copies only CouponGuid and TafsilGuid between the business object and the entity, in
        /// either direction.
        /// </summary>
        private class mapper : IItemAsyncMapper<CouponDiscountUsagesBusiness, CouponDiscountUsages>,
            IItemAsyncMapper<CouponDiscountUsages, CouponDiscountUsagesBusiness>
        {
            public Task<CouponDiscountUsages> MapAsync(string contextGuid, CouponDiscountUsagesBusiness source, CouponDiscountUsages destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source yields a null result rather than an exception.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination is reused and only its two key fields are
                    // overwritten.
                    destination ??= new CouponDiscountUsages();

                    destination.TafsilGuid = source.TafsilGuid;
                    destination.CouponGuid = source.CouponGuid;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // Errors whose message matches a user cancellation or a closed connection
                    // become OperationCanceledException, so callers see cancellation and nothing
                    // is logged.
                    if (ex.Message.Contains(@"Operation cancelled by user.") ||
                        ex.Message.Contains(@"Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            public Task<CouponDiscountUsagesBusiness> MapAsync(string contextGuid, CouponDiscountUsages source, CouponDiscountUsagesBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A new business object gets contextGuid in its constructor; ContextGuid is
                    // set again so a supplied destination also carries it.
                    destination ??= new CouponDiscountUsagesBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;

                    destination.TafsilGuid = source.TafsilGuid;
                    destination.CouponGuid = source.CouponGuid;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains(@"Operation cancelled by user.") ||
                        ex.Message.Contains(@"Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            public Task<List<CouponDiscountUsages>> MapListAsync(string contextGuid, IEnumerable<CouponDiscountUsagesBusiness> source, List<CouponDiscountUsages> destination = null, string tranName = "", CancellationToken token = default)
            {
                // List mapping passes this mapper to MapperUtilities, which applies the
                // single-item MapAsync to each element.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
            public Task<List<CouponDiscountUsagesBusiness>> MapListAsync(string contextGuid, IEnumerable<CouponDiscountUsages> source, List<CouponDiscountUsagesBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }


        }
    }
}
