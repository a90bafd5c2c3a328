/*
 * Loads and saves the detail rows of a discount coupon, together with each detail's product and
 * customer relation rows. Loading pulls the rows for a master coupon, maps each into a business
 * object built by its factory, attaches its product and customer relations, and adds it to the
 * master. Saving needs a named transaction. For each detail it deletes the old relation rows,
 * upserts the row, and then writes the current relation lists. Both relation repositories are
 * built on the same ContextHolder, and one private mapper handles both directions of field
 * copying.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using JallaLio;
using JallaLio.Persistence;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.DiscountCoupon;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using CO = EntityCache.Business.Accounting.DiscountCoupon;
using EnDiscountCoupon = PacketParser.Entities.EnDiscountCoupon;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.DiscountCoupon
{
    /// <summary>
    /// Master-level repository for coupon details. It works with two child repositories that hold
    /// the product and customer relations stored under each detail's Guid.
    /// </summary>
    internal class CouponDiscountDetailPersistenceRepository : PersistenceMasterRepository<CO.CouponDiscountDetailBusiness, CouponDiscountDetail>, ICouponDiscountDetailRepository
    {
        #region property
        /// <summary>
        /// Set by this class's Dispose. IsDisposed also reports true once the base repository is
        /// disposed, and the public methods check it before using the context.
        /// </summary>
        private bool _isDisposed;
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        /// <summary>
        /// One mapper instance serves both mapping properties below. Dispose sets it to null, so
        /// mapping after disposal fails.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<CouponDiscountDetail, CO.CouponDiscountDetailBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<CO.CouponDiscountDetailBusiness, CouponDiscountDetail> MapToDatabase => Mapper;

        /// <summary>
        /// Created from the same ContextHolder as this repository, so relation reads and writes go
        /// through the same context source and transaction names.
        /// </summary>
        private ProductCouponRelationPersistenceRepository _prdRepo;
        private CustomerCouponRelationPersistenceRepository _custRepo;
        #endregion //property
        #region ctor
        public CouponDiscountDetailPersistenceRepository(ContextHolder db) : base(db)
        {
            _prdRepo = new ProductCouponRelationPersistenceRepository(db);
            _custRepo = new CustomerCouponRelationPersistenceRepository(db);
        }
        #endregion ctor

        /// <summary>
        /// The flag is set before any cleanup, so a second call returns at once. Any exception
        /// during cleanup is logged and swallowed rather than passed to the caller.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                Mapper = null;

                _prdRepo?.Dispose();
                _prdRepo = null;
                _custRepo?.Dispose();
                _custRepo = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Always throws, because details cannot be built without their master. Loading goes
        /// through the overload that takes the master business object.
        /// </summary>
        public override Task<List<CO.CouponDiscountDetailBusiness>> GetAllAsync(Guid MasterGuid, CancellationToken token = default, string tranName = "")
        {
            throw new NotImplementedException("please use another overLoad");
        }
        /// <summary>
        /// Fills master with its details instead of returning them. Each detail is added through
        /// master.AddCouponDetailListAsync after its product and customer relations are attached.
        /// If the master has no rows, nothing is added.
        /// </summary>
        public async Task GetAllAsync(CO.CouponDiscountBusiness master, CancellationToken token = default, string tranName = "")
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor();


            // With an empty tranName, this context is disposed in the finally block when the call
            // ends. With a named transaction, the context is left open.
            var dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                var dt = dbcontext.CouponDiscountDetail
                      .Where(x => x.MasterGuid == master.Guid);
                if (dt != null)
                    foreach (var det in dt)
                    {
                        // The destination comes from the business factory for this master, because
                        // the from-database mapper throws when it is given no destination.
                        var detmodel = await MapFromDatabase.MapAsync
                             (Context.Guid, det, await CO.CouponDiscountDetailBusiness.CouponDetailFactoryAsync(ContextGuid, master, token, tranName), tranName, token);

                        #region products

                        // Relations are read in two passes per kind, first Aghlam and then Block.
                        // Both product passes feed AddProductListAsync.
                        var prdsAknam = await _prdRepo.GetAllAsync(det.Guid, EnDiscountCoupon.Aghlam, token, tranName);
                        if (prdsAknam != null && prdsAknam.Any())
                        {
                            foreach (var prd in prdsAknam)
                            {
                                await detmodel.AddProductListAsync(prd, token);
                            }
                        }

                        var prdBlockedAknam = await _prdRepo.GetAllAsync(det.Guid, EnDiscountCoupon.Block, token, tranName);
                        if (prdBlockedAknam != null && prdBlockedAknam.Any())
                        {
                            foreach (var prd in prdBlockedAknam)
                            {
                                await detmodel.AddProductListAsync(prd, token);
                            }
                        }
                        #endregion //products
                        #region customers
                        // Customers follow the same two-pass pattern as products, with both passes
                        // feeding AddCustomerListAsync.
                        var cust = await _custRepo.GetAllAsync(det.Guid, EnDiscountCoupon.Aghlam, token, tranName);
                        if (cust != null && cust.Any())
                        {
                            foreach (var cs in cust)
                            {
                                await detmodel.AddCustomerListAsync(cs, token);
                            }
                        }

                        var custBlocked = await _custRepo.GetAllAsync(det.Guid, EnDiscountCoupon.Block, token, tranName);
                        if (custBlocked != null && custBlocked.Any())
                        {
                            foreach (var cs in custBlocked)
                            {
                                await detmodel.AddCustomerListAsync(cs, token);
                            }
                        }
                        #endregion //customers
                        await master.AddCouponDetailListAsync(detmodel);
                    }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Failures are logged and then rethrown. Details that were already added to master
                // stay attached.
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // The context is disposed only when no transaction name was given, matching how it
                // was obtained above.
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }


        }

        /// <summary>
        /// Replaces each item's stored relations and upserts its row inside the named transaction.
        /// Errors are collected in the returned ReturnedSaveFuncInfo rather than thrown, except for
        /// the argument checks.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync
            (IEnumerable<CO.CouponDiscountDetailBusiness> items,
            Guid masterGuid,
            short trycount = 1,
            CancellationToken token = default,
            string tranName = "")
        {
            // A named transaction is required. Both null and empty names throw.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            using var monitor = new JaegerMonitor();

            var res = new ReturnedSaveFuncInfo();

            // Checked before the try block, so an empty Guid escapes as an ArgumentException
            // instead of being recorded in res. For example, three items where one has Guid.Empty
            // reject the whole call before anything is written.
            if (items?.Any(p => p.Guid == Guid.Empty) == true)
                throw new ArgumentException("one or more items in list contains empty value for field Guid");
            try
            {
                // A null or empty list returns an empty result without opening a context.
                if (items?.Any() != true) return res;
                var dbcontext = await dbContext.GetContextAsync(tranName);

                foreach (var item in items)
                {
                    // Existing relation rows for this detail are deleted for both Aghlam and Block
                    // before anything is written. The lists saved below then fully replace what
                    // was stored, instead of merging with it.
                    res.AddReturnedValue(await _prdRepo.RemoveRangeAsync(item.Guid, EnDiscountCoupon.Aghlam, token, tranName));
                    res.AddReturnedValue(await _prdRepo.RemoveRangeAsync(item.Guid, EnDiscountCoupon.Block, token, tranName));
                    // Stops at the first failed stage. Work already done for earlier items, or
                    // earlier in this item, is left to the transaction.
                    if (res.HasError)
                        return res;

                    res.AddReturnedValue(await _custRepo.RemoveRangeAsync(item.Guid, EnDiscountCoupon.Aghlam, token, tranName));
                    res.AddReturnedValue(await _custRepo.RemoveRangeAsync(item.Guid, EnDiscountCoupon.Block, token, tranName));
                    if (res.HasError)
                        return res;

                    // Overwrites the item's MasterGuid with the passed master, so the stored row
                    // always points to masterGuid whatever the item held.
                    item.MasterGuid = masterGuid;
                    var data = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token);
                    // Upsert keyed on the row's Guid: the row is added when missing and updated
                    // otherwise.
                    res.AddReturnedValue(await dbcontext.AddOrUpdateAsync(data, new object[] { data.Guid }));
                    #region chield
                    if (res.HasError)
                        return res;

                    // Null or empty lists are skipped. A list that is skipped leaves the detail
                    // with no relations of that kind, because they were all deleted above.
                    if (item.ProductList?.Any() == true)
                        res.AddReturnedValue(await _prdRepo.SaveRangeAsync(item.ProductList, 1, token, tranName));

                    if (item.ProductBlockedList?.Any() == true)
                        res.AddReturnedValue(await _prdRepo.SaveRangeAsync(item.ProductBlockedList, 1, token, tranName));

                    if (res.HasError)
                        return res;

                    if (item.CustomerList?.Any() == true)
                        res.AddReturnedValue(await _custRepo.SaveRangeAsync(item.CustomerList, 1, token, tranName));

                    // Errors from the customer saves are not checked before the next item starts.
                    // That item's first HasError check or the final return reports them.
                    if (item.CustomerBlockedList?.Any() == true)
                        res.AddReturnedValue(await _custRepo.SaveRangeAsync(item.CustomerBlockedList, 1, token, tranName));
                    #endregion //chield
                }
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception is logged and added to res, so the caller sees a failed
                // result instead of an exception.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }


            return res;
        }

        #region Mapper
        /// <summary>
        /// Copies the same thirteen fields in both directions. Only the from-database direction
        /// also sets ContextGuid.
        /// </summary>
        private class mapper : IItemAsyncMapper<CO.CouponDiscountDetailBusiness, CouponDiscountDetail>, IItemAsyncMapper<CouponDiscountDetail, CO.CouponDiscountDetailBusiness>
        {

            /// <summary>
            /// Business-to-entity direction. A null source gives null, and a null destination is
            /// replaced by a new entity.
            /// </summary>
            public Task<CouponDiscountDetail> MapAsync
                (string contextGuid,
                CO.CouponDiscountDetailBusiness source,
                CouponDiscountDetail destination = null,
                string tranName = "",
                CancellationToken token = default)
            {
                try
                {
                    // Returns null rather than throwing, so a missing source maps to a missing
                    // row.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new CouponDiscountDetail();
                    destination.Guid = source.Guid;
                    destination.AmountCoupon = source.AmountCoupon;
                    destination.MinBuy = source.MinBuy;
                    destination.MaxBuy = source.MaxBuy;
                    destination.MinDiscountPrice = source.MinDiscountPrice;
                    destination.MaxDiscountPrice = source.MaxDiscountPrice;
                    destination.EnDiscountType = source.EnDiscountType;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.MasterGuid = source.MasterGuid;
                    destination.GiftGuid = source.GiftGuid;
                    destination.MinOrderAghlam = source.MinOrderAghlam;
                    destination.MinQuantityInOrder = source.MinQuantityInOrder;

                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }

            /// <summary>
            /// Entity-to-business direction. The caller must pass a destination, usually one built
            /// by the business factory.
            /// </summary>
            public Task<CO.CouponDiscountDetailBusiness> MapAsync
                (string contextGuid,
                CouponDiscountDetail source,
                CO.CouponDiscountDetailBusiness destination = null,
                string tranName = "",
                CancellationToken token = default)
            {
                // This check is outside the try block, so a missing destination throws without
                // being logged.
                if (destination == null)
                    throw new NullReferenceException("Please New kon destination re");

                try
                {
                    // A null source returns null even though a destination was given. That
                    // destination is left unchanged.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // The context Guid is stamped onto the business object here. The other
                    // direction has no such field to fill.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.AmountCoupon = source.AmountCoupon;
                    destination.MinBuy = source.MinBuy;
                    destination.MaxBuy = source.MaxBuy;
                    destination.MinDiscountPrice = source.MinDiscountPrice;
                    destination.MaxDiscountPrice = source.MaxDiscountPrice;
                    destination.EnDiscountType = source.EnDiscountType;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.MasterGuid = source.MasterGuid;
                    destination.GiftGuid = source.GiftGuid;
                    destination.MinOrderAghlam = source.MinOrderAghlam;
                    destination.MinQuantityInOrder = source.MinQuantityInOrder;

                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }

            /// <summary>
            /// List mapping delegates to MapperUtilities with this mapper, so each element goes
            /// through the single-item MapAsync above.
            /// </summary>
            public Task<List<CouponDiscountDetail>> MapListAsync(string contextGuid, IEnumerable<CO.CouponDiscountDetailBusiness> source, List<CouponDiscountDetail> destination = null, string tranName = "", CancellationToken token = default)
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync
                    (source, contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// Same delegation for the entity-to-business direction. Each element then needs a
            /// destination, or the single-item map throws.
            /// </summary>
            public Task<List<CO.CouponDiscountDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<CouponDiscountDetail> source, List<CO.CouponDiscountDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return PacketParser.Mapping.MapperUtilities.MapListAsync
                    (source, contextGuid, this, destination, tranName);
            }
        }
        #endregion //mapper

    }
}
