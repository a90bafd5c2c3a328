/*
 * Loads, lists and saves discount coupons through Entity Framework, converting between the
 * database entity CouponDiscount and the business object CouponDiscountBusiness with a nested
 * two-way mapper. Each method gets a context from the shared ContextHolder, keyed by the
 * transaction name. Read methods dispose that context themselves only when no transaction name is
 * given; otherwise the transaction owner keeps it. GetAsync loads one coupon and then fills in its
 * detail rows through the owned detail repository. SaveAsync requires a transaction, upserts the
 * coupon header, then deletes and rewrites all its detail rows, collecting every outcome in one
 * result object.
 */
using JallaLio;
using JallaLio.Extension;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Business.Accounting.DiscountCoupon.Reports;
using EntityCache.Core.Repository.Accounting.DiscountCoupon;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.CouponDiscount;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using Serilog;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.DiscountCoupon
{
    /// <summary>
    /// Coupon header rows live in this class; detail rows are delegated to a
    /// CouponDiscountDetailPersistenceRepository that shares the same ContextHolder.
    /// </summary>
    internal class CouponDiscountPersistenceRepository : PersistenceSyncRepository<CouponDiscountBusiness, CouponDiscount>, ICouponDiscountRepository
    {
        #region Property

        /// <summary>
        /// One mapper instance serves both directions. Dispose sets it to null, so MapFromDatabase
        /// and MapToDatabase return null after disposal.
        /// </summary>
        private CouponDiscountPersistenceRepository.mapper Mapper { get; set; } =
            new CouponDiscountPersistenceRepository.mapper();
        /// <summary>
        /// Both flags are reported as true to the base repository, and the mapper copies Status and
        /// Modified in both directions.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        
        /// <summary>
        /// Both MapAsync overloads do their work synchronously and return completed tasks. tranName
        /// and token are accepted but not used by the single-item mappings.
        /// </summary>
        private class mapper : IItemAsyncMapper<CouponDiscount, CouponDiscountBusiness>, IItemAsyncMapper<CouponDiscountBusiness, CouponDiscount>
        {
           
            #region FromDbMapper
            /// <summary>
            /// A null source yields a completed task holding null. A supplied destination is
            /// overwritten field by field and returned; otherwise a new business object is created.
            /// </summary>
            public Task<CouponDiscountBusiness> MapAsync(string contextGuid, CouponDiscount source, CouponDiscountBusiness destination = null, string tranName = "", CancellationToken token = default(CancellationToken))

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
                    // Assigned even when the object was just built with contextGuid, so a reused
                    // destination from another context picks up the caller's context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.DateFrom = source.DateFrom;
                    destination.DateTo = source.DateTo;
                    destination.SingleUse = source.SingleUse;
                    destination.Status = source.Status;
                    destination.CountCouponUse = source.CountCouponUse;
                    destination.CountCouponUseForUser = source.CountCouponUseForUser;
                    destination.Modified = source.Modified;
                    destination.CouponCode = source.CouponCode;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.CashierGuid = source.CashierGuid;
                   
                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    // Logged with an empty message, then rethrown with the original stack trace.
                    Log.Error(ex, "");
                    throw;
                }
            }
            #endregion

            #region ToDbMapper
            /// <summary>
            /// Copies only the scalar header fields. The coupon's detail list is not mapped here,
            /// because SaveAsync writes it separately through the detail repository.
            /// </summary>
            public Task<CouponDiscount> MapAsync(string contextGuid, CouponDiscountBusiness source, CouponDiscount destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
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
                    destination.CouponCode = source.CouponCode;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.CashierGuid = source.CashierGuid;
                    return Task.FromResult(destination);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }


            /// <summary>
            /// Delegates to MapperUtilities with this mapper as the item function and at most 20
            /// parallel tasks. The cancellation token is not forwarded.
            /// </summary>
            public Task<List<CouponDiscountBusiness>> MapListAsync(string contextGuid, IEnumerable<CouponDiscount> source, List<CouponDiscountBusiness> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source: source,
                    contextGuid: contextGuid,
                    mapperFunction: this, 
                    destination: destination, 
                    tranName: tranName, 
                    parallelTasksCount: 20);
            }

            public Task<List<CouponDiscount>> MapListAsync(string contextGuid, IEnumerable<CouponDiscountBusiness> source, List<CouponDiscount> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync(source: source,
                    contextGuid: contextGuid,
                    mapperFunction: this, 
                    destination: destination, 
                    tranName: tranName, 
                    parallelTasksCount: 20);
            }
            #endregion
        }
        /// <summary>
        /// Synchronous mapping is not offered, so reading this property throws
        /// NotSupportedException.
        /// </summary>
        public override IItemMapper<CouponDiscount, CouponDiscountBusiness> MapFromDatabaseNoneAsync => throw new System.NotSupportedException();
        public override IItemAsyncMapper<CouponDiscount, CouponDiscountBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<CouponDiscountBusiness, CouponDiscount> MapToDatabase => Mapper;
        
      

        /// <summary>
        /// Built from the same ContextHolder in the constructor, so detail reads and writes resolve
        /// the same transaction context as the header.
        /// </summary>
        private CouponDiscountDetailPersistenceRepository _detRep;
        #endregion

        #region Constractor

        /// <summary>
        /// Makes Dispose idempotent: a second call returns at once.
        /// </summary>
        private bool _isDisposed;

        public CouponDiscountPersistenceRepository(ContextHolder db) : base(db)
        {
            _detRep = new CouponDiscountDetailPersistenceRepository(db);
        }

        /// <summary>
        /// Releases the detail repository before the base class. Any exception during disposal is
        /// logged and swallowed, never thrown to the caller.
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
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Get

        /// <summary>
        /// Returns null when no row has this Guid. Otherwise it returns the mapped coupon marked
        /// unchanged, with its details loaded under the same transaction name.
        /// </summary>
        public override async Task<CouponDiscountBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            var newContext = await dbContext.GetContextAsync(
                tranName, 60000, thisMemberName: "GetAsync",
                filePath: "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\DiscountCoupon\\CouponDiscountPersistenceRepository.cs",
                fileLineNumber: 51);
            var _db = (Acc_ModelContext) newContext;
            using (var monitor = new JaegerMonitor("GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\DiscountCoupon\\CouponDiscountPersistenceRepository.cs",
                60000))
                try
                {
                    // SingleOrDefaultAsync throws if more than one row shares the Guid; the catch
                    // below logs that exception and rethrows it.
                    var acc = await _db.CouponDiscount
                        .SingleOrDefaultAsync(x => x.Guid == guid, token);
                    if (acc == null)
                        return null;
                    var ret = await MapFromDatabase.MapAsync(ContextGuid, acc,tranName:tranName,token: token);
                    // Marks the freshly loaded object as unchanged, so later save logic can tell
                    // it apart from edited objects.
                    ret.ChangeStatus = EntityChangeSt.None;
                    // The detail repository fills the detail collection of ret in place; its
                    // return value is not used.
                    await _detRep.GetAllAsync(ret, token, tranName);

                    return ret;
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    // A context obtained without a transaction name belongs to this call and is
                    // disposed here. Inside a transaction it is left open for the owner.
                    if (string.IsNullOrEmpty(tranName))
                        await _db.DisposeAsync(thisMemberName: "GetAsync",
                            filePath: "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\DiscountCoupon\\CouponDiscountPersistenceRepository.cs");
                }
        }

        #endregion
        
        /// <summary>
        /// Builds a filtered report projection. The result is null, not an empty list, when no
        /// coupon matches.
        /// </summary>
        public async Task<IEnumerable<CouponDiscountReportBusiness>> GetAllAsync(CouponFilter filter, CancellationToken token, string tranName)
        {
            var newContext = await dbContext.GetContextAsync(
                tranName, 60000, thisMemberName: "GetAllAsync",
                filePath: "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\DiscountCoupon\\CouponDiscountPersistenceRepository.cs",
                fileLineNumber: 76);
            var _db = (Acc_ModelContext) newContext;
            using (var monitor = new JaegerMonitor("GetAllAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\DiscountCoupon\\CouponDiscountPersistenceRepository.cs",
                60000))
                try
                {
                    
                    // The query is composed lazily, and each non-null filter field below adds
                    // another Where clause.
                    IQueryable<CouponDiscount> acc = _db.CouponDiscount;

                    if (!(filter is null))
                    {
                        // filter.Status is read through Value, so it must be a nullable type; only
                        // an exact status match passes.
                        if (filter.Status != null)
                            acc = acc?.Where(q => q.Status == filter.Status.Value);
                        // Together with the DateTo test, this keeps coupons whose validity spans
                        // the whole filter range. Example: filter day 10 to day 20 keeps a coupon
                        // valid from day 1 to day 31, but drops one valid from day 15 to day 31,
                        // since 15 is after 10.
                        if (filter.DateFrom != null)
                            acc = acc.Where(q => q.DateFrom <= filter.DateFrom);
                     
                        if (filter.DateTo != null)
                            acc = acc.Where(q => q.DateTo >= filter.DateTo);

                        // The coupon code must match exactly; no partial match is done.
                        if (filter.CouponCode != null)
                            acc = acc.Where(q => q.CouponCode == filter.CouponCode);
                        
                    }
                    // Any() runs a separate database query before the projection runs. An empty
                    // match returns null, so callers must check for null.
                    if (acc == null ||!acc.Any()) return null;
                    // The projection is translated into one SQL query. UserName comes from the
                    // Cashier navigation property, and detail rows are not included in report
                    // items.
                    var ret = await acc.Select(q => new CouponDiscountReportBusiness()
                    {
                        CountCouponUse = q.CountCouponUse,
                        DateFrom = q.DateFrom,
                        DateTo = q.DateTo,
                        CountCouponUseForUser = q.CountCouponUseForUser,
                        CouponCode=q.CouponCode ,
                        Status = q.Status,
                        Guid = q.Guid,
                        UserName = q.Cashier.Name
                    }).ToListAsync(token);
                   

                    return ret;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await _db.DisposeAsync(thisMemberName: "GetAllAsync",
                            filePath: "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\DiscountCoupon\\CouponDiscountPersistenceRepository.cs");
                }
        }
        #region Save

        /// <summary>
        /// Errors are reported through the returned ReturnedSaveFuncInfo rather than thrown, except
        /// for the missing-transaction check below.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(CouponDiscountBusiness coupon,
            short tryCount, CancellationToken token, string tranName)
        {
            // The context is never disposed in this method, so it must belong to a transaction
            // opened and later closed by the caller.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            var retInfo = new ReturnedSaveFuncInfo();
            using (var monitor = new JaegerMonitor("SaveAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\DiscountCoupon\\CouponDiscountPersistenceRepository.cs",
                60000))
            {
                try
                {
                    var newContext = await dbContext.GetContextAsync(
                        tranName, 60000,
                        thisMemberName: "SaveAsync",
                        filePath: "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\DiscountCoupon\\CouponDiscountPersistenceRepository.cs",
                        fileLineNumber: 119);
                    var _db = (Acc_ModelContext) newContext;
                    // The Guid is assigned on the business object itself before mapping, so the
                    // header, the detail rows and the caller all see the same new key.
                    if (coupon.Guid == Guid.Empty)
                        coupon.Guid = Guid.NewGuid();
                    var db = await MapToDatabase.MapAsync(ContextGuid, coupon, tranName:tranName, token: token);
                    // The entity is inserted or updated, keyed by its Guid, and the outcome is
                    // added to retInfo.
                    retInfo.AddReturnedValue(await _db.AddOrUpdateAsync(db, db.Guid), thisMemberName: "SaveAsync",
                        filePath: "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\DiscountCoupon\\CouponDiscountPersistenceRepository.cs", fileLineNumber: 122);
                    // If the header failed, the method returns before touching the details, so
                    // existing detail rows stay as they were.
                    if (retInfo.HasError) return retInfo;
                    // Details are replaced wholesale: every stored detail for this coupon is
                    // removed first, then the current list is saved. A failed removal is recorded
                    // but does not stop the save that follows.
                    retInfo.AddReturnedValue(await _detRep.RemoveAsync(coupon.Guid, 0, token, tranName),
                        thisMemberName: "SaveAsync",
                        filePath: "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\DiscountCoupon\\CouponDiscountPersistenceRepository.cs",
                        fileLineNumber: 124);
                    // A null CouponDetailList makes ToList throw. The catch below then records
                    // that exception in retInfo.
                    retInfo.AddReturnedValue(
                        await _detRep.SaveAsync(coupon?.CouponDetailList.ToList(), coupon.Guid, token: token,
                            tranName: tranName), thisMemberName: "SaveAsync",
                        filePath: "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\DiscountCoupon\\CouponDiscountPersistenceRepository.cs", fileLineNumber: 125);
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and added to retInfo instead of propagating, so the
                    // caller must check HasError.
                    Log.Error(ex, "");
                    retInfo.AddReturnedValue(ex, thisMemberName: "SaveAsync",
                        filePath: "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\DiscountCoupon\\CouponDiscountPersistenceRepository.cs",fileLineNumber: 130);
                }
            }

            // Holds the accumulated results of the header upsert, the detail removal and the
            // detail save, or the caught exception.
            return retInfo;
        }

        #endregion

    }
}
