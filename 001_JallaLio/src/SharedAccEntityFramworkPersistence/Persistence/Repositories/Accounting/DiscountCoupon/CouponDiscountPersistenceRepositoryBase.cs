/*
 * An abstract Entity Framework Core repository for coupon discounts. It loads a coupon with its
 * detail rows, saves it by upserting the header and rewriting the details, and bulk-changes
 * ServerStatus with one raw SQL UPDATE. The filtered and report queries are left abstract.
 * Contexts are fetched by transaction name. Methods that fetch one with an empty name dispose it
 * themselves, while SaveAsync refuses to run without a name. The nested mapper converts both ways
 * between the business object and the database entity. Detail rows go through a detail repository
 * built on the same context holder.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Business.Accounting.DiscountCoupon.Reports;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Accounting.DiscountCoupon;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting.DiscountCoupon;
using PacketParser.Filters.CouponDiscount;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CouponDiscountMetaData = PacketParser.Entities.Accounting.DiscountCoupon.CouponDiscountMetaData;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.DiscountCoupon
{
    /// <summary>
    /// The base class supplies dbContext and ContextGuid. Subclasses supply the query methods
    /// declared abstract below.
    /// </summary>
    internal abstract class CouponDiscountPersistenceRepositoryBase : JallaLio.Persistence.PersistenceSyncRepository<CouponDiscountBusiness, CouponDiscount>, ICouponDiscountRepository
    {
        /// <summary>
        /// Created in the constructor and released in Dispose. Every detail load, delete and save
        /// in this class goes through it.
        /// </summary>
        private CouponDiscountDetailPersistenceRepository _detRep;
        /// <summary>
        /// Makes Dispose run its cleanup at most once.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Both mapping directions return the same nested mapper instance. After Dispose clears
        /// Mapper, both properties return null.
        /// </summary>
        public override IItemAsyncMapper<CouponDiscount, CouponDiscountBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<CouponDiscountBusiness, CouponDiscount> MapToDatabase => Mapper;

        public override bool HasStatus => true;

        public override bool HasModified { get; } = true;
        private mapper Mapper { get; set; } = new mapper();
        /// <summary>
        /// The detail repository gets the same ContextHolder, so it resolves contexts from the same
        /// source under the same transaction names.
        /// </summary>
        public CouponDiscountPersistenceRepositoryBase(JallaLio.ContextHolder db) : base(db)
        {
            _detRep = new CouponDiscountDetailPersistenceRepository(db);
        }

        /// <summary>
        /// The flag is set before any cleanup. A second call returns at once, even if the first
        /// call threw partway. Exceptions are logged and not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                Mapper = null;
                _detRep?.Dispose();
                _detRep = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Loads one coupon by Guid and maps it to the business type. It then hands that object to
        /// the detail repository to load its details. It returns null when no row matches.
        /// </summary>
        public override async Task<CouponDiscountBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            // The context is fetched before the try. If this fails, nothing is logged and the
            // finally block is not reached.
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using var monitor = new JaegerMonitor();
            try
            {

                // SingleOrDefaultAsync throws if two rows share the Guid. That exception lands in
                // the generic catch, where it is logged and rethrown.
                var entity = await context.CouponDiscount.SingleOrDefaultAsync(x => x.Guid == guid, token).ConfigureAwait(false);
                if (entity == null)
                    return null;
                var ret = await MapFromDatabase.MapAsync(ContextGuid, entity, null, tranName, token).ConfigureAwait(false);
                // Set after mapping and before the details are loaded.
                ret.ChangeStatus = EntityChangeSt.NotChanged;
                // The return value is not used. The detail repository receives ret itself.
                await _detRep.GetAllAsync(ret, token, tranName).ConfigureAwait(false);
                return ret;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Errors whose message text signals a user cancel or a closed connection are
                // rethrown as OperationCanceledException, not logged. Callers then treat them like
                // token cancellation.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // With a transaction name, the context stays open for later calls in that
                // transaction. Only a context fetched without a name is disposed here.
                if (string.IsNullOrEmpty(tranName))
#pragma warning disable CA2016 // 'CancellationToken' را به فراخوانی ()DisposeAsync هدایت کنید
                    await context.DisposeAsync(nameof(GetAsync)).ConfigureAwait(false);
#pragma warning restore CA2016 // 'CancellationToken' را به فراخوانی ()DisposeAsync هدایت کنید
            }

        }

        /// <summary>
        /// Report query over coupons selected by a CouponFilter. Each subclass implements it.
        /// </summary>
        public abstract Task<IEnumerable<CouponDiscountReportBusiness>> GetAllAsync(CouponFilter filter, CancellationToken token, string tranName);

        /// <summary>
        /// The header upsert and the detail rewrite must share one context, so a transaction name
        /// is required. This method never disposes the context.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(CouponDiscountBusiness coupon, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            var res = new ReturnedSaveFuncInfo();
            using var monitor = new JaegerMonitor();
            try
            {
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                // A new coupon gets its Guid here, on the caller's object, before mapping. The
                // entity and every detail row then carry the same key.
                if (coupon.Guid == Guid.Empty)
                    coupon.Guid = Guid.NewGuid();

                // Mapping to the entity awaits coupon.GetUsedCountAsync, so this step can itself
                // query.
                var entity = await MapToDatabase.MapAsync(ContextGuid, coupon, null, tranName, token).ConfigureAwait(false);
                res.AddReturnedValue(await context.AddOrUpdateAsync(entity, entity.Guid).ConfigureAwait(false));
                // If the upsert reports an error, the details are left untouched and the result is
                // returned as is.
                if (res.HasError)
                    return res;
                // Details are replaced, not merged. All rows for the coupon are removed, then
                // CouponDetailList is written again. If the list is empty, the coupon ends with no
                // details.
                res.AddReturnedValue(await _detRep.RemoveAsync(coupon.Guid, token, tranName).ConfigureAwait(false));
                res.AddReturnedValue(await _detRep.SaveAsync(coupon?.CouponDetailList.ToList(), coupon.Guid, token, tranName).ConfigureAwait(false));
                return res;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // The exception is added to res and then rethrown, so callers receive the
                // exception rather than res.
                res.AddReturnedValue(ex);
                throw;
            }
        }

        /// <summary>
        /// Full form of the order-relation query. It adds an optional specific coupon and a mobile
        /// number; the overload below passes null and 0 for them.
        /// </summary>
        public abstract Task<IEnumerable<Guid>> GetAllOrderRelationAsync(Guid tafsilGuid, DateTime orderDate,
            decimal orderSum, int refId, Guid? specificCouponGuid, long mobile, CancellationToken token, string tranName);
        // The interface's form: no specific coupon, no mobile number.
        public Task<IEnumerable<Guid>> GetAllOrderRelationAsync(Guid tafsilGuid, DateTime orderDate, decimal orderSum, int refId, CancellationToken token, string tranName)
            => GetAllOrderRelationAsync(tafsilGuid, orderDate, orderSum, refId, null, 0, token, tranName);

        /// <summary>
        /// Looks a coupon up by Title and returns a report projection, not the full business
        /// object. Details are not loaded, and the first match wins if titles repeat.
        /// </summary>
        public async Task<CouponDiscountReportBusiness> GetAsync(string title, CancellationToken token, string tranName)
        {
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using var monitor = new JaegerMonitor();
            try
            {

                // Include loads Cashier so that UserName can be filled. A coupon whose Cashier is
                // null fails at entity.Cashier.Name and reaches the generic catch, where it is
                // logged and rethrown.
                var entity = await context.CouponDiscount.Include(q => q.Cashier).FirstOrDefaultAsync(q => q.Title == title).ConfigureAwait(false);
                if (entity == null)
                    return null;
                return new CouponDiscountReportBusiness
                {
                    CountCouponUse = entity.CountCouponUse,
                    DateFrom = entity.DateFrom,
                    DateTo = entity.DateTo,
                    CountCouponUseForUser = entity.CountCouponUseForUser,
                    Title = entity.Title,
                    Status = entity.Status,
                    Guid = entity.Guid,
                    UserName = entity.Cashier.Name,
                    ServerStatus = entity.ServerStatus,
                    Mode = entity.Mode
                };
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
                // Same ownership rule as the Guid overload: the context is disposed only when no
                // transaction name was given.
                if (string.IsNullOrEmpty(tranName))
#pragma warning disable CA2016 // 'CancellationToken' را به فراخوانی ()DisposeAsync هدایت کنید
                    await context.DisposeAsync(nameof(GetAsync)).ConfigureAwait(false);
#pragma warning restore CA2016 // 'CancellationToken' را به فراخوانی ()DisposeAsync هدایت کنید
            }
        }

        /// <summary>
        /// Returns coupon Guids for scheduled processing. Each subclass implements it.
        /// </summary>
        public abstract Task<IEnumerable<Guid>> GetAllForScheduleAsync(CancellationToken token, string tranName);

        /// <summary>
        /// Per-coupon usage count. Each subclass implements it.
        /// </summary>
        public abstract Task<int> GetUsedCountAsync(Guid guid, CancellationToken token, string tranName);

        public abstract Task<IEnumerable<CouponDiscountUsagesBusiness>> GetAllUagesAsync(Guid guid,
            CancellationToken token, string tranName);

        /// <summary>
        /// Sets ServerStatus on many coupons in one statement. Errors are returned in res, not
        /// thrown. The exception is a message that signals a cancel or a closed connection, which
        /// is rethrown as OperationCanceledException.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateServerStatusAsync(List<Guid> couponGuids, ServerStatusForClient status, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var res = new ReturnedSaveFuncInfo();
            Acc_ModelContext dbcontext = null;
            try
            {
                // Null and empty both leave early. For null, the ?. gives null, so the ?? yields
                // true. For an empty list, !Any() is true. No context is fetched in either case.
                if (!couponGuids?.Any() ?? true)
                    return res;
                // Fetched inside the try, unlike the read methods. The finally block therefore
                // checks it for null.
                dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                // The Guids go to StimulQueryBusiness.SaveAsync. Its returned value becomes the
                // RefrencedId that the UPDATE joins on.
                var refIf = await StimulQueryBusiness.SaveAsync(ContextGuid, couponGuids, token, tranName).ConfigureAwait(false);
                res.AddReturnedValue(refIf);
                // Writes pending changes on this context before the raw SQL reads StimulQuery.
                await dbcontext.SaveChangesAsync(token).ConfigureAwait(false);
                // {0} and {1} are replaced with parameters by ExecuteSqlRawAsync. The
                // ServerStatus<>{0} filter skips coupons already in the target status, so their
                // modified time does not change. getdate() is a SQL Server function.
                var query =
                    "Update Acc_CouponDiscount Set ServerStatus = {0} , modified=getdate() from Acc_CouponDiscount inner join StimulQuery on StimulQuery.Guid=Acc_CouponDiscount.Guid Where ServerStatus<>{0} And StimulQuery.RefrencedId={1}";
                // The status is passed as short so the parameter matches a numeric column, not the
                // enum type.
                await dbcontext.Database.ExecuteSqlRawAsync(query, new List<object>() { (short)status, refIf.value }, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is reported through res instead of being thrown.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                // dbcontext is still null if the method returned before fetching it. In that case
                // there is nothing to dispose.
                if (string.IsNullOrEmpty(tranName) && dbcontext != null)
#pragma warning disable CA2016
                    await dbcontext.DisposeAsync(nameof(UpdateServerStatusAsync)).ConfigureAwait(false);
#pragma warning restore CA2016
            }
            return res;
        }

        /// <summary>
        /// Same bulk status change as above. Here the coupons are found through detail rows whose
        /// GiftGuid matches, and each row's MasterGuid is taken as its coupon Guid.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateServerStatusByGiftGuidAsync(Guid giftGuid, ServerStatusForClient status,
            CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var res = new ReturnedSaveFuncInfo();
            Acc_ModelContext dbcontext = null;
            try
            {
                // An empty gift Guid returns an empty result without touching the database.
                if (giftGuid == Guid.Empty)
                    return res;
                dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                var couponDetailList = await dbcontext.CouponDiscountDetail.Where(q => q.GiftGuid == giftGuid)
                    .ToListAsync(token).ConfigureAwait(false);

                if (couponDetailList == null || !couponDetailList.Any())
                    return res;

                // A coupon with several details for this gift yields its MasterGuid more than once
                // in this sequence.
                var refIf = await StimulQueryBusiness.SaveAsync(ContextGuid, couponDetailList.Select(q => q.MasterGuid), token, tranName).ConfigureAwait(false);
                res.AddReturnedValue(refIf);
                // Flushes this context before the UPDATE joins on StimulQuery, as in
                // UpdateServerStatusAsync.
                await dbcontext.SaveChangesAsync(token).ConfigureAwait(false);
                // Same statement as UpdateServerStatusAsync, split over three strings. It updates
                // only coupons whose Guid is listed under the returned reference id and whose
                // status differs.
                var query =
                    "Update Acc_CouponDiscount Set ServerStatus = {0} , modified=getdate() from Acc_CouponDiscount " +
                    "inner join StimulQuery on StimulQuery.Guid=Acc_CouponDiscount.Guid " +
                    "Where ServerStatus<>{0} And StimulQuery.RefrencedId={1}";
                await dbcontext.Database.ExecuteSqlRawAsync(query, new List<object>() { (short)status, refIf.value }, token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Disposal follows the same rule: only a context this call fetched without a
                // transaction name.
                if (string.IsNullOrEmpty(tranName) && dbcontext != null)
#pragma warning disable CA2016
                    await dbcontext.DisposeAsync(nameof(UpdateServerStatusByGiftGuidAsync)).ConfigureAwait(false);
#pragma warning restore CA2016
            }
            return res;
        }


        /// <summary>
        /// Stateless converter in both directions between CouponDiscount and
        /// CouponDiscountBusiness. One instance serves both the MapFromDatabase and MapToDatabase
        /// properties.
        /// </summary>
        private class mapper : IItemAsyncMapper<CouponDiscount, CouponDiscountBusiness>, IItemAsyncMapper<CouponDiscountBusiness, CouponDiscount>
        {
            /// <summary>
            /// Entity to business. A null source gives null. A supplied destination is filled in
            /// place, and a missing one is created for contextGuid. UsedCount is copied as stored,
            /// and MetaData is parsed from its JSON text.
            /// </summary>
            public Task<CouponDiscountBusiness> MapAsync(string contextGuid, CouponDiscount source, CouponDiscountBusiness destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new CouponDiscountBusiness(contextGuid);
                    // Assigned even when a destination was passed in, so a reused object takes the
                    // caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.DateFrom = source.DateFrom;
                    destination.DateTo = source.DateTo;
                    destination.SingleUse = source.SingleUse;
                    destination.Status = source.Status;
                    destination.CountCouponUse = source.CountCouponUse;
                    destination.CountCouponUseForUser = source.CountCouponUseForUser;
                    destination.Modified = source.Modified;
                    destination.Title = source.Title;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Type = source.Type;
                    destination.Mode = source.Mode;
                    destination.DeadLineForUse = source.DeadLineForUse;
                    destination.IsImmediateUseAllowed = source.IsImmediateUseAllowed;
                    destination.Version = source.Version;
                    destination.UsedCount = source.UsedCount;
                    destination.AutoGenerate = source.AutoGenerate;
                    // MetaData is stored as a JSON string on the entity and held as a
                    // CouponDiscountMetaData object on the business side.
                    destination.MetaData = Json.FromJson<CouponDiscountMetaData>(source.MetaData);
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
            /// Business to entity. The fields mirror the other direction, except that ContextGuid
            /// has no entity column and is not written.
            /// </summary>
            public async Task<CouponDiscount> MapAsync(string contextGuid, CouponDiscountBusiness source, CouponDiscount destination = null,
                string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new CouponDiscount();
                    destination.Guid = source.Guid;
                    destination.DateFrom = source.DateFrom;
                    destination.DateTo = source.DateTo;
                    destination.SingleUse = source.SingleUse;
                    destination.Status = source.Status;
                    destination.CountCouponUse = source.CountCouponUse;
                    destination.CountCouponUseForUser = source.CountCouponUseForUser;
                    destination.Modified = source.Modified;
                    destination.Title = source.Title;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Type = source.Type;
                    destination.Mode = source.Mode;
                    destination.DeadLineForUse = source.DeadLineForUse;
                    destination.IsImmediateUseAllowed = source.IsImmediateUseAllowed;
                    destination.Version = source.Version;
                    destination.AutoGenerate = source.AutoGenerate;
                    // The stored UsedCount is not taken from the business object. It is recomputed
                    // by awaiting GetUsedCountAsync, so this mapping may hit the database.
                    destination.UsedCount = await source.GetUsedCountAsync(token, tranName).ConfigureAwait(false);
                    // Serialized back to the JSON string form read by the other MapAsync.
                    destination.MetaData = source.MetaData.ToStringJson();
                    return destination;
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
            /// The list forms delegate to the shared MapListAsync extension, which is given this
            /// mapper for converting each item.
            /// </summary>
            public Task<List<CouponDiscountBusiness>> MapListAsync(string contextGuid, IEnumerable<CouponDiscount> source,
                List<CouponDiscountBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<CouponDiscount>> MapListAsync(string contextGuid, IEnumerable<CouponDiscountBusiness> source,
                List<CouponDiscount> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
    }
}
