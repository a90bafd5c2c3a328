/*
 * Works out what discount each of a set of coupons would give a single order, returning one report
 * object per coupon. The public entry drops empty ids, gives up when the order has no lines or
 * already carries a discount, and then starts one per-coupon calculation per id, all at once. Each
 * per-coupon calculation loads the coupon, copies its title, end date and the order total, and
 * walks its detail rules in sequence. Each rule picks the order lines it covers (by product or by
 * product group, either including or excluding them) and passes them to the apply step. The apply
 * step either adds to the whole-order discount or appends per-line entries, and every such write
 * goes through one static semaphore.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System.Threading;
using EntityCache.Business.Accounting.Selection;
using EntityCache.Business.Accounting.DiscountCoupon;
using System.Runtime.CompilerServices;
using PacketParser;

namespace EntityCache.Business.OrderDepot
{
    public class OrderCouponRelationReportBusiness : IHasContext
    {
        /// <summary>
        /// Static with a count of 1, so it is shared by every instance and call: each increment of
        /// CouponOrderDiscount and each DetailList add runs one at a time across all concurrently
        /// running coupon calculations.
        /// </summary>
        private static SemaphoreSlim calculateSemaphore = new SemaphoreSlim(1, 1);

        #region Properties
        public Guid CouponGuid { get; set; }
        public string Title { get; set; }
        public DateTime? DateTo { get; set; }
        public decimal OrderSum { get; set; }
        public decimal CouponOrderDiscount { get; set; }
        /// <summary>
        /// Adds the whole-order discount to the per-line discounts, and a null DetailList counts as
        /// 0. For example, 50 plus line entries of 10 and 5 gives 65.
        /// </summary>
        public decimal CouponDiscount => CouponOrderDiscount + (DetailList?.Sum(q => q.Discount) ?? 0);
        /// <summary>
        /// With OrderSum 1000 and CouponDiscount 65, this gives 935.
        /// </summary>
        public decimal OrderSumAfterDiscount => OrderSum - CouponDiscount;
        public string ContextGuid { get; set; }
        public bool IsChecked { get; set; }
        public EnCouponType Type { get; set; }
        public string TypeForDisplay => PacketParser.Utilities.GetDisplay(Type);
        /// <summary>
        /// Only the apply step creates this list, on its first successful call, so it stays null
        /// when no rule reached that step.
        /// </summary>
        public List<OrderCouponRelationDeltailReportBusiness> DetailList { get; private set; }
        #endregion

        public OrderCouponRelationReportBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }

        #region Method

        #region static
        /// <summary>
        /// Returns null when no non-empty id remains, the order is null or has no lines, or the
        /// order already has Discount or DiscountRows above zero. Otherwise it returns one result
        /// per remaining id, in input order. Duplicate ids are not merged, and any exception is
        /// logged and rethrown.
        /// </summary>
        public static async Task<List<OrderCouponRelationReportBusiness>> CalculateAsync(string contextGuid, OrderBusiness order, List<Guid> couponGuidList, CancellationToken token)
        {
            try
            {
                couponGuidList = couponGuidList?.Where(q => q != Guid.Empty).ToList();
                if (couponGuidList?.Any() != true || order?.ListKala?.Any() != true)
                    return null;

                // An order that is already discounted gets no coupon report at all, not an empty
                // list.
                if (order.Discount > 0 || order.DiscountRows > 0)
                    return null;

                // Every coupon's task runs against the same order object at the same time, and
                // Task.WhenAll keeps results in the order of couponGuidList.
                var lstOut = await Task.WhenAll(couponGuidList.Select(q => CalculateAsync(contextGuid, order, q, token)));

                return lstOut?.ToList();
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                throw;
            }
        }

        /// <summary>
        /// Errors are logged and swallowed here, so the caller gets whatever was filled in before
        /// the failure rather than an exception.
        /// </summary>
        private static async Task<OrderCouponRelationReportBusiness> CalculateAsync(string contextGuid, OrderBusiness order, Guid couponGuid, CancellationToken token)
        {
            var result = new OrderCouponRelationReportBusiness(contextGuid);

            try
            {
                if (couponGuid == Guid.Empty || order?.ListKala?.Any() != true)
                    return null;

                var couponNew = await CouponDiscountBusiness.GetAsync(contextGuid, couponGuid);

                // A coupon that is missing or has no detail rules yields a result with only
                // ContextGuid set; CouponGuid stays Guid.Empty and the discounts are zero.
                if (couponNew?.CouponDetailList?.Any() != true)
                    return result;

                result.ContextGuid = contextGuid;
                result.CouponGuid = couponGuid;

                result.Title = couponNew.Title;
                result.DateTo = couponNew.DateTo;

                // OrderSum is the order's TotalSum, which Percentage rules later use as their
                // base.
                result.OrderSum = order.TotalSum;

                // Rules are awaited one after another and all write into the same result, so
                // discounts from several rules add up.
                foreach (var coupon in couponNew.CouponDetailList)
                    await CalculateAsync(contextGuid, coupon, order, result, token);
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
            }

            return result;
        }


        /// <summary>
        /// Chooses which order lines a single rule covers. The product list is checked before the
        /// group list, so a rule with both uses only its product list. Errors are logged and
        /// swallowed, so one failing rule does not stop the remaining rules.
        /// </summary>
        private static async Task CalculateAsync(string contextGuid, CouponDiscountDetailBusiness couponDet, OrderBusiness order, OrderCouponRelationReportBusiness couponCalcResult, CancellationToken token)
        {
            try
            {
                var lstProductGuid = order?.ListKala?.Select(q => q.ProductGuid).ToList();

                if (lstProductGuid?.Any() == true)
                {
                    // Keyed by product guid, with each value holding the group guids compared
                    // against the rule's ProductGroupList.
                    var dicProductGroup = await ProductGroupRelationBusiness.GetDictionaryAsync(contextGuid, lstProductGuid, token: token);

                    // If no product has a group entry, the rule applies nothing at all, including
                    // the branch that covers every line.
                    if (dicProductGroup?.Any() == true)
                    {
                        // Type is overwritten by each rule in turn, so the last rule processed
                        // decides it.
                        if(couponDet != null)
                            couponCalcResult.Type = couponDet.Master.Type;

                        if (couponDet?.ProductList?.Any() == true && couponDet?.ProductContains == true)
                        {
                            var lstValidProducts = order.ListKala.Where(q => couponDet.ProductList.Select(a => a.EntityGuid).Contains(q.ProductGuid))?.ToList();

                            if (lstValidProducts?.Any() == true)
                                await ApplyCouponDetOnOrderAsync(lstValidProducts, order, couponDet, couponCalcResult, token);
                        }
                        else if (couponDet?.ProductGroupList?.Any() == true && couponDet?.ProductContains == true)
                        {
                            var lstGuid = new List<Guid>();

                            // Including by group, a line qualifies when any of its product's
                            // groups is listed. A line whose product matches several groups is
                            // added once per match.
                            foreach (var item in dicProductGroup)
                            {
                                if (item.Value?.Any() == true)
                                {
                                    foreach (var groupGuid in item.Value)
                                    {
                                        lstGuid.AddRange(order.ListKala.Where(q => q.ProductGuid == item.Key && couponDet.ProductGroupList.Select(a => a.EntityGuid).Contains(groupGuid))?.Select(q => q.Guid).ToList());
                                    }
                                }
                            }

                            if (lstGuid?.Any() == true)
                            {
                                // Filtering ListKala by the collected guids collapses those
                                // repeats, so each line is passed only once.
                                var lstValidProducts = order.ListKala.Where(q => lstGuid.Contains(q.Guid))?.ToList();

                                if (lstValidProducts?.Any() == true)
                                    await ApplyCouponDetOnOrderAsync(lstValidProducts, order, couponDet, couponCalcResult, token);
                            }
                        }
                        else if (couponDet?.ProductList?.Any() == true && couponDet?.ProductContains == false)
                        {
                            var lstValidProducts = order.ListKala.Where(q => !couponDet.ProductList.Select(a => a.EntityGuid).Contains(q.ProductGuid))?.ToList();

                            if (lstValidProducts?.Any() == true)
                                await ApplyCouponDetOnOrderAsync(lstValidProducts, order, couponDet, couponCalcResult, token);
                        }
                        else if (couponDet?.ProductGroupList?.Any() == true && couponDet?.ProductContains == false)
                        {
                            var lstGuid = new List<Guid>();

                            foreach (var item in dicProductGroup)
                            {
                                if (item.Value?.Any() == true)
                                {
                                    // Excluding by group, a product qualifies only if none of its
                                    // groups is listed. Products with no group entry are never
                                    // selected here.
                                    if (!item.Value.Any(groupGuid => couponDet.ProductGroupList.Select(a => a.EntityGuid).Contains(groupGuid)))
                                    {
                                        lstGuid.AddRange(order.ListKala.Where(q => q.ProductGuid == item.Key)?.Select(q => q.Guid).ToList());
                                    }
                                }
                            }

                            if (lstGuid?.Any() == true)
                            {
                                var lstValidProducts = order.ListKala.Where(q => lstGuid.Contains(q.Guid))?.ToList();

                                if (lstValidProducts?.Any() == true)
                                    await ApplyCouponDetOnOrderAsync(lstValidProducts, order, couponDet, couponCalcResult, token);
                            }
                        }
                        else
                        {
                            // Reached when the rule has neither a product list nor a group list
                            // with entries, so every order line is covered.
                            await ApplyCouponDetOnOrderAsync(order.ListKala.ToList(), order, couponDet, couponCalcResult, token);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Returns silently when result or couponDet is null, no lines qualify, or cancellation was
        /// already requested. Other exceptions, including cancellation during WaitAsync, are logged
        /// and rethrown to the rule-level catch.
        /// </summary>
        private static async Task ApplyCouponDetOnOrderAsync(List<OrderDetailBusiness> validProducts, OrderBusiness order, CouponDiscountDetailBusiness couponDet, OrderCouponRelationReportBusiness result, CancellationToken token)
        {
            try
            {
                if (result == null || couponDet == null || validProducts?.Any() != true || token.IsCancellationRequested)
                    return;

                result.DetailList ??= new List<OrderCouponRelationDeltailReportBusiness>();

                decimal discount;

                switch (couponDet.EnDiscountType)
                {
                    case EnDiscountType.Percentage:
                        // Based on the whole order's TotalSum, not on the selected lines. For
                        // example, 2000 × 10 / 100 = 200, and a MaxDiscountPrice of 150 caps it at
                        // 150; a MaxDiscountPrice of 0 means no cap.
                        discount = Math.Round((order.TotalSum * couponDet.AmountCoupon) / 100, 3);
                        if (couponDet.MaxDiscountPrice != 0 && discount > couponDet.MaxDiscountPrice)
                            discount = couponDet.MaxDiscountPrice;

                        await calculateSemaphore.WaitAsync(token);
                        try
                        {
                            result.CouponOrderDiscount += discount;
                        }
                        finally
                        {
                            calculateSemaphore.Release();
                        }

                        break;

                    case EnDiscountType.Morror:
                        // A fixed amount, added once per rule no matter how many lines qualified.
                        discount = couponDet.AmountCoupon;
                        if (couponDet.MaxDiscountPrice != 0 && discount > couponDet.MaxDiscountPrice)
                            discount = couponDet.MaxDiscountPrice;

                        await calculateSemaphore.WaitAsync(token);
                        try
                        {
                            result.CouponOrderDiscount += discount;
                        }
                        finally
                        {
                            calculateSemaphore.Release();
                        }

                        break;

                    case EnDiscountType.ProductPercentage:
                        foreach (OrderDetailBusiness orderDet in validProducts)
                        {
                            // Computed per line. For example, Price 120 × Quantity 3 × 15 / 100 =
                            // 54. The cap applies to each line separately, not to their total.
                            discount = Math.Round(orderDet.Price * orderDet.Quantity * couponDet.AmountCoupon / 100, 3);

                            if (couponDet.MaxDiscountPrice != 0 && discount > couponDet.MaxDiscountPrice)
                                discount = couponDet.MaxDiscountPrice;

                            await calculateSemaphore.WaitAsync(token);
                            try
                            {
                                result.DetailList.Add(new OrderCouponRelationDeltailReportBusiness(couponDet.Guid, orderDet.Guid, discount));
                            }
                            finally
                            {
                                calculateSemaphore.Release();
                            }
                        }
                        break;

                    case EnDiscountType.ProductMorror:
                        foreach (OrderDetailBusiness orderDet in validProducts)
                        {
                            // The fixed amount is given to each qualifying line and is not
                            // multiplied by Quantity.
                            discount = couponDet.AmountCoupon;

                            if (couponDet.MaxDiscountPrice != 0 && discount > couponDet.MaxDiscountPrice)
                                discount = couponDet.MaxDiscountPrice;

                            await calculateSemaphore.WaitAsync(token);
                            try
                            {
                                result.DetailList.Add(new OrderCouponRelationDeltailReportBusiness(couponDet.Guid, orderDet.Guid, discount));
                            }
                            finally
                            {
                                calculateSemaphore.Release();
                            }
                        }
                        break;

                    default:
                        // Any other discount type is logged and rethrown here, then swallowed by
                        // the rule-level catch, so that rule adds nothing.
                        throw new ArgumentOutOfRangeException(nameof(couponDet));
                }
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                throw;
            }
        }
        #endregion

        #endregion
    }
}
