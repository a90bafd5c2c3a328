/*
 * Models one detail row of a discount coupon: the discount type and amount, the purchase range and
 * cap, and links to products, product groups, customers and customer groups.
 * CouponDetailFactoryAsync builds a row bound to its master coupon. CheckValidationAsync gathers
 * rule errors without throwing. All links sit in one private list: the Add methods fill it, the
 * RelationList getter prunes it, and four filtered views read it by EntityType.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Accounting.DiscountCoupon
{
    public class CouponDiscountDetailBusiness : Serializable<CouponDiscountDetailBusiness>, ICouponDiscountDetail
    {
        internal CouponDiscountDetailBusiness()
        {
        }

        /// <summary>
        /// A null master throws before the cashier lookup runs. If that lookup fails, the error is
        /// logged and the row is returned without master, context or status set. ContextGuid comes
        /// from the master; the contextGuid argument only feeds the lookup.
        /// </summary>
        public static async Task<CouponDiscountDetailBusiness> CouponDetailFactoryAsync(string contextGuid, CouponDiscountBusiness master, CancellationToken token = default, string tranName = "")
        {
            using var monitor = new JaegerMonitor();

            var ret = new CouponDiscountDetailBusiness();
            if (master == null)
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
            catch (ThreadAbortException)
            {
                // ThreadAbortException is rethrown, so the general catch below does not swallow
                // it.
                throw;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }

            return ret;
        }

        public Guid Guid { get; set; }

        public Guid MasterGuid { get; set; }

        public EnDiscountType EnDiscountType { get; set; }
        public string TypeForDisplay
        {
            get { return this.EnDiscountType.GetDisplay(); }
        }
        public decimal AmountCoupon { get; set; }
        /// <summary>
        /// Percent and Belet read AmountCoupon as a percentage, and Constant and Decrement read it
        /// as a price. For example, Percent with AmountCoupon 15 gives AmountPercent 15.0 and
        /// AmountPrice 0.
        /// </summary>
        public double AmountPercent => EnDiscountType is EnDiscountType.Percent or EnDiscountType.Belet ? (double)AmountCoupon : 0;
        public decimal AmountPrice => EnDiscountType is EnDiscountType.Constant or EnDiscountType.Decrement ? AmountCoupon : 0;
        public decimal MinBuy { get; set; }
        public decimal MaxBuy { get; set; }
        public decimal MaxDiscountPrice { get; set; }
        public DateTime Modified { get; set; }
        public bool Status { get; set; }
        public string ContextGuid { get; set; }
        public byte[] EditImage => Utilities.ImageResourceManager.EditImage;

        public byte[] DeleteImage => Utilities.ImageResourceManager.OrderDeleteImage;
        public CouponDiscountBusiness Master { get; private set; }
        public Guid? GiftGuid { get; set; }
        public bool ProductContains { get; set; }
        public bool CustomerContains { get; set; }

        #region asyc

        /// <summary>
        /// The result is completed synchronously, and each failed rule adds its own error. A set
        /// GiftGuid waives the amount and percent-range rules, but not the price rule for Constant
        /// and Decrement.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> CheckValidationAsync()
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {

                if (AmountCoupon <= 0 && (GiftGuid ?? Guid.Empty) == Guid.Empty)
                    ret.AddError("مبلغ کوپن را وارد کنید");

                // For Percent or Belet without a gift, the amount must be above 0 and at most 100:
                // 150 fails and 100 passes.
                if ((EnDiscountType == EnDiscountType.Percent || EnDiscountType == EnDiscountType.Belet) && (AmountCoupon <= 0 || AmountCoupon > 100) && (GiftGuid ?? Guid.Empty) == Guid.Empty)
                    ret.AddError("درصد کوپن باید بین 1 تا 100 درصد باشد");

                if ((EnDiscountType == EnDiscountType.Constant || EnDiscountType == EnDiscountType.Decrement) && AmountCoupon <= 0)
                    ret.AddError("مبلغ کوپن را به درستی وارد کنید ");

                // A zero bound counts as unset, so the order is checked only when both bounds are
                // positive. MinBuy 500 with MaxBuy 200 fails.
                if (MinBuy > 0 && MaxBuy > 0 && MinBuy > MaxBuy)
                    ret.AddError("مبلغ بشترین خرید و کمترین خرید را به درستی وارد کنید");

            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                // An unexpected exception is also handed to the result, so the caller sees a
                // failed validation instead of an exception.
                ret.AddReturnedValue(e);
            }

            return Task.FromResult(ret);
        }
        #endregion
        public event Func<object, EventArgs, Task> OnDisposed;
        private bool _isDisposed;
        /// <summary>
        /// Only the first call does the work. Master is cleared and OnDisposed is raised before
        /// base.Dispose, and any error is logged, not rethrown.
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
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }
        private List<CouponDiscountEntityRelationBusiness> _relationList;
        /// <summary>
        /// Each read creates the list if it is missing and removes null and disposed entries in
        /// place, so the views below never see them.
        /// </summary>
        internal IReadOnlyCollection<CouponDiscountEntityRelationBusiness> RelationList
        {
            get
            {
                if (_relationList == null)
                    _relationList = new List<CouponDiscountEntityRelationBusiness>();

                _relationList.RemoveAll(q => q == null || q.IsDisposed);
                return _relationList;
            }
        }

        /// <summary>
        /// These are deferred filters: each one prunes RelationList when the property is read and
        /// filters it when enumerated.
        /// </summary>
        public IEnumerable<CouponDiscountEntityRelationBusiness> ProductList => RelationList?.Where(q => q.EntityType == EntityPart.Kala);
        public IEnumerable<CouponDiscountEntityRelationBusiness> ProductGroupList => RelationList?.Where(q => q.EntityType == EntityPart.KalaGroup);

        public IEnumerable<CouponDiscountEntityRelationBusiness> CustomerList => RelationList?.Where(q => q.EntityType == EntityPart.TafsiliHesab);
        public IEnumerable<CouponDiscountEntityRelationBusiness> CustomerGroupList => RelationList?.Where(q => q.EntityType == EntityPart.TafsiliGroup);

        #region روابط (کالا، مشتری، تفصیلی، گروه تفصیلی، کالا گروه)
        /// <summary>
        /// Appends without a duplicate check; AddEntityGuidAsync does the deduplication. A null
        /// relation, a cancelled token or a disposed row leaves the list unchanged.
        /// </summary>
        public Task AddEntityAsync(CouponDiscountEntityRelationBusiness rel, CancellationToken token = default)
        {
            try
            {
                

                if (rel == null || token.IsCancellationRequested || IsDisposed)
                    return Task.CompletedTask;

                if (_relationList == null)
                    _relationList = new();

                _relationList.Add(rel);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// A null or empty list returns before isClearList is applied, so existing relations
        /// survive.
        /// </summary>
        public async Task AddEntityListAsync(List<CouponDiscountEntityRelationBusiness> list, bool isClearList , CancellationToken token = default)
        {
            try
            {
                if (list?.Any() != true)
                    return;
                if (isClearList)
                {
                    _relationList = new();
                }
                foreach (var relation in list)
                {
                    await AddEntityAsync(relation, token);
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>
        /// Skips Guid.Empty and any guid already linked with the same EntityType. A new relation
        /// takes whatever Guid this row holds at the moment of the call.
        /// </summary>
        public async Task AddEntityGuidAsync(Guid entityGuid, EntityPart entityType, CancellationToken token = default)
        {
            try
            {
                if (entityGuid == Guid.Empty || token.IsCancellationRequested || IsDisposed)
                    return;

                var item = RelationList?.SingleOrDefault(q => q.EntityGuid == entityGuid && q.EntityType == entityType);
                if (item != null)
                    return;

                var rel = new CouponDiscountEntityRelationBusiness(ContextGuid)
                {
                    ContextGuid = this.ContextGuid,
                    CouponDetailGuid = this.Guid,

                    EntityGuid = entityGuid,
                    EntityType = entityType,
                };

                await AddEntityAsync(rel, token);
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        /// <summary>
        /// isClearData clears relations of every type, even when the new list is empty or the token
        /// is cancelled. For example, an empty list with isClearData true removes all links.
        /// </summary>
        public async Task AddEntityGuidListAsync(List<Guid> entityGuidList, EntityPart entityType, bool isClearData, CancellationToken token = default)
        {
            try
            {
                if (isClearData)
                    _relationList?.Clear();
                if (entityGuidList?.Any() != true || token.IsCancellationRequested || IsDisposed)
                    return;

                foreach (var guid in entityGuidList)
                {
                    await AddEntityGuidAsync(guid, entityType, token);
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
            }
        }

        #endregion
    }
}
