/*
 * Holds one rule line of a discount coupon: the discount kind and amount, purchase bounds, an
 * optional gift, and a list of relations that tie the line to products, product groups, customers
 * or customer groups. CouponDetailFactoryAsync builds instances and binds them to a master coupon
 * and its context. Relations arrive through AddEntityGuidListAsync, then AddEntityGuidAsync, then
 * AddEntityAsync; only the guid path skips an entity already linked. Every read of RelationList
 * first prunes null or disposed relations, and the four filtered lists build on it.
 * CheckValidationAsync gathers errors into its result instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Utilities;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;

namespace EntityCache.Business.Accounting.DiscountCoupon
{
    public class CouponDiscountDetailBusiness : Serializable<CouponDiscountDetailBusiness>, ICouponDiscountDetail, IHasContext
    {
        #region Event Handling

        /// <summary>
        /// Raised once from Dispose through PacketParser.Utilities.RaiseEvent, and only when
        /// something has subscribed.
        /// </summary>
        public event Func<object, EventArgs, Task> OnDisposed;

        #endregion

        /// <summary>
        /// Set at the start of Dispose, so the event and the base disposal run at most once.
        /// </summary>
        private bool _isDisposed;

        public Guid Guid { get; set; }
        public Guid MasterGuid { get; set; }
        /// <summary>
        /// Decides whether AmountCoupon is read as a percent or as a price by AmountPercent and
        /// AmountPrice.
        /// </summary>
        public EnDiscountType EnDiscountType { get; set; }
        public String TypeForDisplay => PacketParser.Utilities.GetDisplay(EnDiscountType);

        /// <summary>
        /// One stored value whose meaning follows EnDiscountType: Percent with 15 gives
        /// AmountPercent 15.0 and AmountPrice 0, while Price with 15000 gives AmountPrice 15000 and
        /// AmountPercent 0.
        /// </summary>
        public decimal AmountCoupon { get; set; }
        public double AmountPercent
        {
            get
            {
                if(EnDiscountType is EnDiscountType.Percent or EnDiscountType.PercentForGift)
                    return (double)AmountCoupon;
                return 0;
            }
        }
        public decimal AmountPrice
        {
            get
            {
                if (EnDiscountType is EnDiscountType.Price or EnDiscountType.PriceForGift)
                    return AmountCoupon;
                
                return decimal.Zero;
            }
        }
        /// <summary>
        /// CheckValidationAsync compares MinBuy and MaxBuy only when both are above zero, so a zero
        /// leaves that side unchecked.
        /// </summary>
        public decimal MinBuy { get; set; }
        public decimal MaxBuy { get; set; }
        public decimal MaxDiscountPrice { get; set; }


        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public String ContextGuid { get; set; }

        public byte[] EditImage => ImageResourceManager.EditImage;
        public byte[] DeleteImage => ImageResourceManager.OrderDeleteImage;

        /// <summary>
        /// Set only by the factory and cleared in Dispose.
        /// </summary>
        public CouponDiscountBusiness Master { get; private set; }

        /// <summary>
        /// A non-empty gift guid exempts the amount from the zero and percent-range checks, but not
        /// from the price check.
        /// </summary>
        public Guid? GiftGuid { get; set; }
        public bool ProductContains { get; set; }
        public bool CustomerContains { get; set; }

        public Int32 GardeshAffectiveDays { get; set; }
        public Decimal GardeshStartPrice { get; set; }
        public Decimal GardeshEndPrice { get; set; }
        // The least quantity bought for the detail to apply (Acc_CouponDiscountDetail.MinBuyQuantity).
        public decimal MinBuyQuantity { get; set; }


        /// <summary>
        /// Created lazily. AddEntityListAsync may swap it for a new instance, and
        /// AddEntityGuidListAsync may empty it.
        /// </summary>
        private List<CouponDiscountEntityRelationBusiness> _relationList;
        internal IReadOnlyCollection<CouponDiscountEntityRelationBusiness> RelationList
        {
            get
            { 
                if (_relationList == null)
                    _relationList = new List<CouponDiscountEntityRelationBusiness>();

                // Pruning happens in the getter, so each read edits the backing list in place and
                // then returns that same instance.
                _relationList.RemoveAll(q => q == null || q.IsDisposed);
                return _relationList;
            }
        }
        /// <summary>
        /// Filtered lazily, so each enumeration sees the pruned list as it stands at that moment.
        /// </summary>
        public IEnumerable<CouponDiscountEntityRelationBusiness> ProductList => RelationList?.Where(q => q.EntityType == EntityPart.Product);
        public IEnumerable<CouponDiscountEntityRelationBusiness> ProductGroupList => RelationList?.Where(q => q.EntityType == EntityPart.ProductGroup);
        public IEnumerable<CouponDiscountEntityRelationBusiness> CustomerList => RelationList?.Where(q => q.EntityType == EntityPart.Customer);
        public IEnumerable<CouponDiscountEntityRelationBusiness> CustomerGroupList => RelationList?.Where(q => q.EntityType == EntityPart.CustomerGroup);

        internal CouponDiscountDetailBusiness()
        {

        }

        /// <summary>
        /// The master check runs before the try, so a null master throws to the caller. ContextGuid
        /// is copied from the master, and the contextGuid argument only feeds the cashier lookup.
        /// </summary>
        public static async Task<CouponDiscountDetailBusiness> CouponDetailFactoryAsync(string contextGuid, CouponDiscountBusiness master, CancellationToken token = default, string tranName = "")
        {
            using var monitor = new JaegerMonitor();

            var ret = new CouponDiscountDetailBusiness();

            if(master == null)
                throw new NullReferenceException(nameof(master));

            try
            {
                await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName);
                ret.ContextGuid = master.ContextGuid;
                ret.Master = master;
                ret.MasterGuid = master.Guid;
                ret.Status = true;
                ret.Modified = DateTime.Now;
            }
            catch (ThreadAbortException) { throw; }
            catch (Exception e)
            {
                // Any failure, including one from the cashier lookup, is logged and swallowed. The
                // detail is then returned with Master, MasterGuid, Status and Modified left unset.
                Serilog.Log.Error(e, "");

            }

            return ret;
        }

        /// <summary>
        /// Runs synchronously and applies every rule, so one call can return several errors. For
        /// example, Percent with amount 0 and no gift fails both the amount rule and the range
        /// rule.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> CheckValidationAsync()
        {
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                if (AmountCoupon <= decimal.Zero && (GiftGuid ?? Guid.Empty) == Guid.Empty)
                    ret.AddError("مبلغ کوپن را وارد کنید");
                
                if (EnDiscountType is EnDiscountType.Percent or EnDiscountType.PercentForGift)
                {
                    // The allowed percent is above 0 and at most 100. For example, 150 with no
                    // gift fails, but 150 with a gift passes.
                    if ((AmountCoupon <= decimal.Zero || AmountCoupon > 100) && (GiftGuid ?? Guid.Empty) == Guid.Empty)
                        ret.AddError("درصد کوپن باید بین 1 تا 100 درصد باشد");
                }
                
                if (EnDiscountType is EnDiscountType.Price or EnDiscountType.PriceForGift)
                {
                    if (AmountCoupon <= decimal.Zero)
                        ret.AddError("مبلغ کوپن را به درستی وارد کنید ");
                }

                if (MinBuy > decimal.Zero && MaxBuy > decimal.Zero && MinBuy > MaxBuy)
                    ret.AddError("مبلغ بشترین خرید و کمترین خرید را به درستی وارد کنید");
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                // The exception is stored in the result, so callers see a failure rather than an
                // empty error list.
                ret.AddReturnedValue(exception);
            }

            return Task.FromResult(ret);
        }
        
        /// <summary>
        /// The flag is set before the event is raised, so a handler that calls Dispose again
        /// returns early. Exceptions are logged and not rethrown.
        /// </summary>
        public override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                
                _isDisposed = true;

                Master = null;

                if (OnDisposed != null)
                    PacketParser.Utilities.RaiseEvent(OnDisposed, this, new EventArgs());

                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
        
        /// <summary>
        /// Appends without checking for duplicates. Null input, a cancelled token or a disposed
        /// detail is ignored silently.
        /// </summary>
        public Task AddEntityAsync(CouponDiscountEntityRelationBusiness rel, CancellationToken token = default)
        {
            try
            {
                if (rel == null || token.IsCancellationRequested || IsDisposed)
                    return Task.CompletedTask;

                _relationList ??= new List<CouponDiscountEntityRelationBusiness>();
                _relationList.Add(rel);
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }

            return Task.CompletedTask;
        }

        public async Task AddEntityListAsync(List<CouponDiscountEntityRelationBusiness> list,
            bool isClearList, CancellationToken token = default)
        {
            try
            {
                // A null or empty list returns before the clear, so isClearList has no effect in
                // that case.
                if (list?.Any() != true)
                    return;

                // A new instance replaces the old one, so collections taken from RelationList
                // earlier keep their old items.
                if (isClearList)
                    _relationList = new List<CouponDiscountEntityRelationBusiness>();

                foreach (var rel in list)
                    await AddEntityAsync(rel, token);
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public async Task AddEntityGuidAsync(Guid entityGuid, EntityPart entityType, CancellationToken token = default)
        {
            try
            {
                if (entityGuid == Guid.Empty || token.IsCancellationRequested || IsDisposed)
                    return;

                // SingleOrDefault throws if the pair is already present twice, which
                // AddEntityListAsync allows. The catch then logs the error and adds nothing.
                var rel = RelationList?.SingleOrDefault(q =>
                    q.EntityGuid == entityGuid && q.EntityType == entityType);

                if (rel != default)
                    return;

                // CouponDetailGuid copies this detail's Guid as it is now, so the detail's Guid
                // should be assigned before relations are added.
                rel = new CouponDiscountEntityRelationBusiness(ContextGuid)
                {
                    ContextGuid = ContextGuid,
                    CouponDetailGuid = Guid,
                    EntityGuid = entityGuid,
                    EntityType = entityType
                };

                await AddEntityAsync(rel, token);
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        public async Task AddEntityGuidListAsync(List<Guid> entityGuidList, EntityPart entityType, bool isClearData = false, CancellationToken token = default)
        {
            try
            {
                // Clearing comes before the input checks, so a null or empty list with isClearData
                // true still empties the relations.
                if (isClearData)
                    _relationList?.Clear();

                if (entityGuidList?.Any() != true || token.IsCancellationRequested || IsDisposed)
                    return;

                foreach (var guid in entityGuidList)
                    await AddEntityGuidAsync(guid, entityType, token);
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
    }
}
