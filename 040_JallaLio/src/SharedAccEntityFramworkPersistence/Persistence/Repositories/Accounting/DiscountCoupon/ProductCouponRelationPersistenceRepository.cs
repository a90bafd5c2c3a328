/*
 * Persists links between products and discount coupon details; the mapper copies no Guid of the
 * row itself, and saves pass the ProductGuid and DiscountCouponDetailGuid pair to the context
 * instead. Saving maps a business item through the nested mapper and hands it to the context's
 * AddOrUpdateAsync, while range saves call SaveAsync once per item. Reads and bulk removals select
 * rows by detail Guid and coupon type. Writes and removals require a transaction name, which
 * selects the context obtained from dbContext.
 */
using SharedAccEntityFramworkPersistence.Entities;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;
using SharedAccEntityFramworkPersistence;
using System;
using System.Collections.Generic;
using System.Linq;
using PacketParser.Mapping;
using Microsoft.EntityFrameworkCore;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Core.Repository.Accounting.DiscountCoupon;
using JallaLio.Persistence;
using Microsoft.Data.SqlClient;
using JallaLio;
using System.Threading;
using JallaLio.Model;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Microsoft.EntityFrameworkCore.Storage;
using Newtonsoft.Json;
using Serilog;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.DiscountCoupon
{
    internal class ProductCouponRelationPersistenceRepository : PersistenceNoGuidRepository<ProductCouponRelationBusiness, ProductCouponRelation>, IProductCouponRelationRepository,
        IDisposable
    {
        #region Injected Properties

        /// <summary>
        /// Set on the first Dispose call so later calls return at once instead of disposing the
        /// base a second time.
        /// </summary>
        private bool _isDisposed = false;

        #endregion Injected Properties

        public override IItemAsyncMapper<ProductCouponRelation, ProductCouponRelationBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<ProductCouponRelationBusiness, ProductCouponRelation> MapToDatabase => Mapper;

        /// <summary>
        /// True once this repository or its base has been disposed; RemoveRangeAsync checks it and
        /// then removes nothing.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        #region Constructor 

        private mapper Mapper { get; set; } = new mapper();

        public ProductCouponRelationPersistenceRepository(ContextHolder db) : base(db)
        {

        }

        #endregion Constructor 

        /// <summary>
        /// Exceptions during disposal are logged and swallowed; after this, Mapper is null, so both
        /// mapping properties return null.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
                Mapper = null;
                base.Dispose();

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        #region Save
        /// <summary>
        /// A missing transaction name throws before the try block, so it reaches the caller instead
        /// of being recorded in the result.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ProductCouponRelationBusiness item, short TryCount,
            CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor("SaveAsync");
            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            try
            {
                BaseModelContext m = await dbContext.GetContextAsync(tranName);
                // The context is cast to Acc_ModelContext to reach the accounting tables; a
                // context of another type throws InvalidCastException, which the catch records in
                // ret.
                var context = (Acc_ModelContext)m;

                // Mapping uses this repository's ContextGuid, not anything carried by the item.
                var dbItem = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);

                // The mapped row is passed together with its ProductGuid and
                // DiscountCouponDetailGuid, and the outcome of AddOrUpdateAsync is added to ret.
                ret.AddReturnedValue(await context.AddOrUpdateAsync(dbItem, dbItem.ProductGuid,
                    dbItem.DiscountCouponDetailGuid));
            }
            catch (Exception ex)
            {
                // Failures are logged and also stored in ret, so callers must inspect the result
                // rather than expect an exception.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// Items are saved one at a time in order under the same transaction name; since SaveAsync
        /// catches its own errors, a failing item is recorded and the loop moves on, so three items
        /// where the second fails leave ret with the first and third results plus the second's
        /// exception.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ProductCouponRelationBusiness> items, short tryCount,
            CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor("SaveRangeAsync");
            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            try
            {
                // A null or empty sequence returns an empty result without touching the context.
                if (items != null && items.Any())
                {
                    foreach (var item in items)
                    {
                        ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }


            return ret;
        }
        #endregion Save

        #region Get

        /// <summary>
        /// Unlike the write methods this accepts an empty transaction name; in that case the
        /// fetched context is disposed in finally once the rows are mapped.
        /// </summary>
        public async Task<IEnumerable<ProductCouponRelationBusiness>> GetAllAsync(Guid masterGuid, EnDiscountCoupon type, CancellationToken token, string tranName)
        {
            var m = await dbContext.GetContextAsync(tranName);
            var context = (Acc_ModelContext)m;

            try
            {
                var query = context
                    .ProductCouponRelation
                    .Where(q => q.DiscountCouponDetailGuid == masterGuid
                             && q.Type == type);

                // No matching rows returns null rather than an empty list, so callers must check
                // for null; Any() runs as its own query before the rows are mapped.
                if (query == null || !query.Any())
                {
                    return null;
                }

                return await MapFromDatabase.MapListAsync(ContextGuid, query, tranName: tranName, token: token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Read errors are logged and rethrown, unlike saves, which report them in the
                // result.
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }
        }

        /// <summary>
        /// Marks every row with the given detail Guid and type for deletion on the transaction's
        /// context; SaveChanges is not called here, so the deletion takes effect only when that
        /// context is saved.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid masterGuid, EnDiscountCoupon type, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            var res = new ReturnedSaveFuncInfo();

            try
            {
                BaseModelContext m = await dbContext.GetContextAsync(tranName);
                var context = (Acc_ModelContext)m;

                var query = context
                    .ProductCouponRelation
                    .Where(q => q.DiscountCouponDetailGuid == masterGuid
                             && q.Type == type);

                // Cancellation, disposal or an empty match each return an empty result with
                // nothing removed.
                if (token.IsCancellationRequested ||
                    IsDisposed ||
                    query == null || !query.Any())
                {
                    return res;
                }

                context.ProductCouponRelation.RemoveRange(query);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        #endregion Get


        #region Mapper

        /// <summary>
        /// Copies the same four fields in each direction; unlike the account log mapper, errors
        /// here are logged and rethrown.
        /// </summary>
        private class mapper : PacketParser.Mapping.IItemAsyncMapper<ProductCouponRelationBusiness, ProductCouponRelation>,
            PacketParser.Mapping.IItemAsyncMapper<ProductCouponRelation, ProductCouponRelationBusiness>
        {
            public Task<ProductCouponRelation> MapAsync(string contextGuid, ProductCouponRelationBusiness source, ProductCouponRelation destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination is filled in place and returned instead of a new row.
                    if (destination == null)
                        destination = new ProductCouponRelation();

                    destination.ProductGuid = source.ProductGuid;
                    destination.DiscountCouponDetailGuid = source.DiscountCouponDetailGuid;
                    destination.Quantity = source.Quantity;
                    destination.Type = source.Type;
                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }

            public Task<ProductCouponRelationBusiness> MapAsync(string contextGuid, ProductCouponRelation source, ProductCouponRelationBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    // A supplied destination is filled in place; ContextGuid is assigned either
                    // way so a reused object takes the current context.
                    if (destination == null)
                        destination = new ProductCouponRelationBusiness(contextGuid);

                    destination.ContextGuid = contextGuid;
                    destination.ProductGuid = source.ProductGuid;
                    destination.DiscountCouponDetailGuid = source.DiscountCouponDetailGuid;
                    destination.Quantity = source.Quantity;
                    destination.Type = source.Type;
                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }

            /// <summary>
            /// List mapping is delegated to MapperUtilities with this mapper, so each element goes
            /// through the matching MapAsync overload above.
            /// </summary>
            public Task<List<ProductCouponRelation>> MapListAsync(string contextGuid, IEnumerable<ProductCouponRelationBusiness> source,
                List<ProductCouponRelation> destination = null, string tranName = "", CancellationToken token = default)
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination,
                    tranName);
            }

            public Task<List<ProductCouponRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductCouponRelation> source,
                List<ProductCouponRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync(source, contextGuid, this, destination,
                    tranName);
            }
        }

        #endregion Mapper
    }
}
