/*
 * Stores links between a customer and a discount coupon detail, tagged with an EnDiscountCoupon
 * type, using the Acc_ModelContext obtained for a transaction name. Saving maps a business object
 * to an entity through the nested mapper and hands it to AddOrUpdateAsync, keyed by customer guid
 * and coupon detail guid; the range save repeats this for each item and gathers the results.
 * Reading and removing both select rows by coupon detail guid and type. Save, range save and
 * remove require a non-empty transaction name, while a read without one disposes its own context
 * afterwards. Save and remove failures are logged and returned inside ReturnedSaveFuncInfo,
 * whereas read failures are rethrown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;

using EntityCache.Business.Accounting.DiscountCoupon.Reports;
using EntityCache.Core.Repository.Accounting.DiscountCoupon;

using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;

using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.DiscountCoupon;
internal class CustomerCouponRelationPersistenceRepository : PersistenceNoGuidRepository<
    CustomerCouponRelationBusiness, CustomerCouponRelation>, ICustomerCouponRelationRepository {
    #region Private Parameters
    /// <summary>
    /// Lets Dispose run its cleanup only once.
    /// </summary>
    private bool _isDisposed;

    #endregion Private Parameters
    #region Protected Properties
    /// <summary>
    /// A single mapper instance serves both mapping directions; after Dispose it is null, so
    /// MapFromDatabase and MapToDatabase then return null.
    /// </summary>
    private mapper Mapper { get; set; } = new();
    public override IItemAsyncMapper<CustomerCouponRelation, CustomerCouponRelationBusiness> MapFromDatabase => Mapper;
    public override IItemAsyncMapper<CustomerCouponRelationBusiness, CustomerCouponRelation> MapToDatabase => Mapper;
    #endregion Protected Properties
    #region Constructors
    public CustomerCouponRelationPersistenceRepository(ContextHolder db) : base(db) {
    }
    #endregion Constructors
    #region Functions
    /// <summary>
    /// The flag is set before cleanup so that a repeated call returns at once; any exception during
    /// cleanup is logged and not rethrown.
    /// </summary>
    public override void Dispose() {
        try {
            if (_isDisposed) return;

            _isDisposed = true;

            Mapper = null;

            base.Dispose();
        } catch (Exception e) {
            Log.Error(e, "");
        }
    }
    #region Save
    public override async Task<ReturnedSaveFuncInfo> SaveAsync(CustomerCouponRelationBusiness item, short TryCount, CancellationToken token, string tranName) {
        using JaegerMonitor monitor = new();
        ReturnedSaveFuncInfo ret = new();


        // This check sits outside the try, so a missing transaction name reaches the caller as an
        // exception rather than as an entry in the result.
        if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));

        try {
            Acc_ModelContext DBContext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));

            var input = await MapToDatabase.MapAsync(ContextGuid, item, token: token, tranName: tranName);

            // The two guids passed with the entity form its identity, so saving the same customer
            // and coupon detail pair again targets the same row.
            ret.AddReturnedValue(await DBContext.AddOrUpdateAsync(input, input.CustomerGuid, input.DiscountCouponDetailGuid));

        } catch (Exception e) {
            Log.Error(e, "");

            ret.AddReturnedValue(e);
        }

        return ret;
    }

    public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<CustomerCouponRelationBusiness> items, short tryCount, CancellationToken token, string tranName
    ) {
        using JaegerMonitor monitor = new();
        ReturnedSaveFuncInfo ret = new();

        if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));

        try {
            // A null or empty sequence gives an empty result. A failing item does not stop the
            // loop, because SaveAsync records its own exception and returns normally.
            if (items?.Any() ?? false) {
                foreach (var item in items) {
                    ret.AddReturnedValue(await SaveAsync(item, tryCount, token, tranName));
                }
            }
        } catch (Exception e) {
            Log.Error(e, "");
            ret.AddReturnedValue(e);
        }
        return ret;
    }
    #endregion Save
    #region Get
    public async Task<IEnumerable<CustomerCouponRelationBusiness>> GetAllAsync(Guid masterGuid,
        EnDiscountCoupon type,
        CancellationToken token, string tranName) {
        // The context is fetched before the try, so a failure to obtain it is not logged here.
        var DBContext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName));

        try {
            var query = DBContext.CustomerCouponRelation
                    .Where(q => q.DiscountCouponDetailGuid == masterGuid && q.Type == type);

            // When no row matches, the method returns null rather than an empty list, so callers
            // must check for null. Any() runs as its own query before the mapping enumerates the
            // rows.
            if (query is null || !query.Any()) return null;

            return await MapFromDatabase.MapListAsync(ContextGuid, query, token: token, tranName: tranName);
        } catch (Exception e) {
            Log.Error(e, "");
            throw;
        } finally {
            // Only a context fetched without a transaction name is disposed; a named transaction's
            // context stays open for the calls that follow.
            if (string.IsNullOrEmpty(tranName))
                await DBContext.DisposeAsync();
        }

    }
    #endregion Get
    #region Remove
    public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid masterGuid,
        EnDiscountCoupon type,
        CancellationToken token, string tranName
    ) {

        // Removal only works on a transaction's context, so an empty name is rejected before
        // anything is touched.
        if (string.IsNullOrEmpty(tranName)) {
            throw new ArgumentNullException(nameof(tranName));
        }

        ReturnedSaveFuncInfo res = new();
        try {
            var v = await dbContext.GetContextAsync(tranName);

            Acc_ModelContext DBContext = (Acc_ModelContext)(v);

            var query = DBContext.CustomerCouponRelation
                .Where(q => q.DiscountCouponDetailGuid == masterGuid && q.Type == type);

            // Cancellation, a disposed repository, or no matching rows all return an empty result
            // with no error recorded.
            if (token.IsCancellationRequested ||
                    IsDisposed ||
                    query is null || !query.Any()
               ) {

                return res;
            }

            // This marks the matching rows as deleted on the transaction's context; the method
            // makes no SaveChanges call.
            DBContext.CustomerCouponRelation.RemoveRange(query);

        } catch (Exception e) {
            Log.Error(e, "");
            res.AddReturnedValue(e);
        }

        return res;
    }

    #endregion Remove
    #endregion Functions

    #region Private Classes
    /// <summary>
    /// C# picks the right MapAsync overload from the source type, which lets one object satisfy
    /// both mapper interfaces.
    /// </summary>
    class mapper : IItemAsyncMapper<CustomerCouponRelationBusiness, CustomerCouponRelation>, IItemAsyncMapper<CustomerCouponRelation, CustomerCouponRelationBusiness> {

        #region From Business
            public Task<CustomerCouponRelation> MapAsync(string contextGuid, CustomerCouponRelationBusiness source,
                CustomerCouponRelation destination = null, string tranName = "",
                CancellationToken token = default) {
            try {
                // A null source maps to null rather than throwing.
                if (source == null) {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // A destination passed in by the caller is updated in place; otherwise a new
                // entity is created.
                if (destination == null) {
                    destination = new CustomerCouponRelation();
                }

                destination.CustomerGuid = source.CustomerGuid;
                destination.DiscountCouponDetailGuid = source.DiscountCouponDetailGuid;
                destination.Type = source.Type;

                return Task.FromResult(destination);
            } catch (Exception e) {
                Log.Error(e, "");
                throw;
            }
            }

        public Task<List<CustomerCouponRelation>> MapListAsync(string contextGuid, IEnumerable<CustomerCouponRelationBusiness> source,
            List<CustomerCouponRelation> destination = null, string tranName = "",
            CancellationToken token = default) {
            // This delegates to the MapListAsync extension, passing this mapper, and does not pass
            // the cancellation token on.
            return source.MapListAsync(contextGuid, this, destination, tranName);

        }
        #endregion From Business
        #region From DB

        public Task<CustomerCouponRelationBusiness> MapAsync(string contextGuid, CustomerCouponRelation source,
            CustomerCouponRelationBusiness destination = null, string tranName = "",
            CancellationToken token = default) {
            try {
                if (source == null) {
                    destination = null;
                    return Task.FromResult(destination);
                }

                // ContextGuid is also set on a caller-supplied destination, so an existing object
                // takes on the current context.
                destination ??= new CustomerCouponRelationBusiness(contextGuid);

                destination.ContextGuid = contextGuid;
                destination.CustomerGuid = source.CustomerGuid;
                destination.DiscountCouponDetailGuid = source.DiscountCouponDetailGuid;
                destination.Type = source.Type;

                return Task.FromResult(destination);
            } catch (Exception e) {
                Log.Error(e, "");
                throw;
            }
        }

        public Task<List<CustomerCouponRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<CustomerCouponRelation> source,
            List<CustomerCouponRelationBusiness> destination = null, string tranName = "",
            CancellationToken token = default) {
            // Used by GetAllAsync on the filtered query to build the business list one row at a
            // time through the MapAsync overload above.
            return source.MapListAsync(contextGuid, this, destination, tranName);

        }
        #endregion From DB
    }
    #endregion Private Classes
}
