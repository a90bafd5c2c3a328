/*
 * Works out, for one order, how much each chosen discount coupon would take off, and returns one
 * report object per coupon. The list entry point cleans the coupon ids, turns away orders that
 * already carry a discount, and runs the coupons at the same time. Each coupon is loaded and its
 * detail rules are applied in turn to one shared report object. For each detail, the covered order
 * lines are chosen by product or product group, either included or excluded.
 * ApplyCouponDetOnOrderAsync then adds an order-level amount to CouponOrderDiscount or per-line
 * rows to DetailList, under a static semaphore that every call shares.
 */
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Business.Accounting.Selection;
using PacketParser;
using PacketParser.Entities;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

namespace EntityCache.Business.OrderDepot.OrderCouponCalculation
{

    /// <summary>
    /// One instance records what a single coupon does to a single order, with the discount split
    /// between the order-level CouponOrderDiscount and the per-line rows in DetailList.
    /// </summary>
    public class OrderCouponRelationReportBusiness : PacketParser.Entities.Interfaces.IHasContext
    {


        public Guid CouponGuid { get; set; }

        public string Title { get; set; }

        public DateTime? DateTo { get; set; }

        /// <summary>
        /// Taken from order.TotalSum, so it is the full total with tax, not the reduced base that
        /// the Amount rule uses.
        /// </summary>
        public decimal OrderSum { get; set; }

        /// <summary>
        /// Each Amount or Flat detail adds to this, so a coupon with two such details counts both
        /// amounts.
        /// </summary>
        public decimal CouponOrderDiscount { get; set; }

        /// <summary>
        /// Amount and Flat rows carry zero, so only Percent and PerItem rows add to the sum; for
        /// example, CouponOrderDiscount 50 with rows 0, 20 and 30 gives 100, and a null DetailList
        /// counts as 0.
        /// </summary>
        public decimal CouponDiscount
        {
            get
            {
                return
                    CouponOrderDiscount
                    + (DetailList?.Sum(q => q.Discount) ?? 0);
            }
        }

        /// <summary>
        /// For example, OrderSum 1000 less CouponDiscount 100 gives 900; nothing here stops the
        /// result from going below zero when the per-line discounts add up to more than the sum.
        /// </summary>
        public decimal OrderSumAfterDiscount
        {
            get
            {
                return OrderSum - CouponDiscount;
            }
        }

        public string ContextGuid { get; set; }

        /// <summary>
        /// Stays null until a detail reaches ApplyCouponDetOnOrderAsync with at least one valid
        /// line; a line can appear several times when several details cover it.
        /// </summary>
        public List<OrderCouponRelationDeltailReportBusiness> DetailList { get; private set; }

        public bool IsChecked { get; set; }

        /// <summary>
        /// Set from the detail's Master, together with Mode; when a coupon has several details, the
        /// last one that has a Master decides.
        /// </summary>
        public EnCouponType Type { get; set; }

        public string TypeForDisplay { get { return Type.GetDisplay(); } }

        public EnCouponMode Mode { get; set; }

        /// <summary>
        /// Sets the number of decimal places passed to Math.Round in the Amount and Percent rules;
        /// it is left out of JSON and can only be set in the constructor.
        /// </summary>
        [JsonIgnore]
        public short DigitForRound { get; }

        /// <summary>
        /// Each detail overwrites this, so the last detail's value remains, even when that value is
        /// null.
        /// </summary>
        public Guid? GiftGuid { get; set; }

        #region Constructor

        #region Empty

        public OrderCouponRelationReportBusiness(
            string contextGuid
            )
        {
            try
            {
                ContextGuid = contextGuid;
                // Falls back to 3 when the cache or its config is missing; if the lookup throws,
                // the error is logged and DigitForRound stays 0, so the later rounding drops every
                // fraction.
                DigitForRound = ClsCache.GetCache(ContextGuid)?.MultiLanguageConfig?.DigitForRound ?? 3;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion

        #endregion

        #region Method

        #region Calculate Coupon For Full Order

        #region Calculate Coupon For Full Order


        #region with Dictionary
        /// <summary>
        /// Returns null, not an empty list, when no usable coupon id remains, when the order has no
        /// lines, or when the order already has a discount.
        /// </summary>
        public static async Task<List<OrderCouponRelationReportBusiness>> CalculateAsync(
            string contextGuid,
            OrderBusiness order,
            List<Guid> couponGuidList,
            CancellationToken token,
            string tranName = "")
        {
            try
            {
                // Only empty ids are removed; duplicate ids stay in the list, and each copy is
                // calculated again.
                couponGuidList = couponGuidList?
                                            .Where(q => q != Guid.Empty)?
                                            .ToList();

                if (couponGuidList?.Any() != true || order?.ListKala?.Any() != true)
                    return null;


                // An order that already carries an order-level or row-level discount gets no
                // coupon calculation at all.
                if (order.Discount > 0 || order.DiscountRows > 0)
                    return null;


                // Task.WhenAll keeps the input order, so res[i] belongs to couponGuidList[i]; an
                // entry is null when the coupon lookup gives null, and all coupons read the same
                // order object at once.
                var res = await Task.WhenAll(
                    couponGuidList
                        .Select(q => CalculateAsync(contextGuid, order, q, token, tranName))
                        ).ConfigureAwait(false);


                return res?.ToList();
            }
            catch (OperationCanceledException)
            {
                // Cancellation passes up without being logged, while other errors are logged and
                // then rethrown, so each nested layer logs the same exception once more.
                throw;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        private static async Task<OrderCouponRelationReportBusiness> CalculateAsync(
            string contextGuid,
            OrderBusiness order,
            Guid couponGuid,
            CancellationToken token,
            string tranName)
        {
            try
            {
                if (couponGuid == Guid.Empty || order?.ListKala?.Any() != true)
                    return null;


                // The loaded coupon may be null; the overload below then returns null for this id.
                var coupon = await CouponDiscountBusiness.GetAsync(contextGuid, couponGuid, token).ConfigureAwait(false);

                var res = await CalculateAsync(contextGuid, order, coupon, token, tranName).ConfigureAwait(false);

                return res;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns null when the coupon or the order lines are missing, but returns a report with
        /// an empty CouponGuid and zero discount when the coupon has no detail rules.
        /// </summary>
        public static async Task<OrderCouponRelationReportBusiness> CalculateAsync(
            string contextGuid,
            OrderBusiness order,
            CouponDiscountBusiness coupon,
            CancellationToken token,
            string tranName)
        {
            try
            {
                OrderCouponRelationReportBusiness res = new OrderCouponRelationReportBusiness(contextGuid);


                if (coupon != null && order?.ListKala?.Any() == true)
                {
                    if (coupon?.CouponDetailList?.Any() != true)
                        return res;

                    res.ContextGuid = contextGuid;
                    res.CouponGuid = coupon.Guid;
                    res.Title = coupon.Title;
                    res.DateTo = coupon.DateTo;
                    // OrderSum is the order's full TotalSum, whichever lines the details later
                    // cover.
                    res.OrderSum = order.TotalSum;

                    // Details are awaited one after another, so their additions to res happen in
                    // detail order rather than at the same time.
                    foreach (var couponDet in coupon.CouponDetailList)
                    {
                        await CalculateAsync(contextGuid, couponDet, order, res, token, tranName).ConfigureAwait(false);
                    }

                    return res;
                }

                return null;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        private static async Task CalculateAsync(
            string contextGuid,
            CouponDiscountDetailBusiness couponDet,
            OrderBusiness order,
            OrderCouponRelationReportBusiness couponCalcResult,
            CancellationToken token,
            string tranName)
        {
            try
            {
                List<Guid> orderProductGuidList = order?.ListKala?.Select(q => q.ProductGuid)?.ToList();

                ConcurrentDictionary<Guid, List<Guid>> dicProductGroupRelation = null;

                if (orderProductGuidList?.Any() != true)
                    return;

                // The product-to-groups dictionary is keyed by product guid and fetched again for
                // every detail; only the two group branches below read it.
                dicProductGroupRelation = await ProductGroupRelationBusiness.GetDictionaryAsync(contextGuid, orderProductGuidList, token, tranName).ConfigureAwait(false);


                if (couponDet.Master != null)
                {
                    couponCalcResult.Type = couponDet.Master.Type;
                    couponCalcResult.Mode = couponDet.Master.Mode;
                }

                couponCalcResult.GiftGuid = couponDet.GiftGuid;


                // Branch order matters: a product list wins over a group list, and ProductContains
                // chooses between inclusion and exclusion. When a group list is set but the
                // dictionary is null or empty, no group branch matches, and the final else applies
                // the detail to every line.
                if (couponDet?.ProductList?.Any() == true && couponDet?.ProductContains == true)
                {
                    // کالا شامل
                    List<OrderDetailBusiness> validProducts = order.ListKala.Where(q => couponDet.ProductList.Select(a => a.EntityGuid).Contains(q.ProductGuid))?.ToList();

                    if (validProducts?.Any() == true)
                    {
                        await OrderCouponRelationReportBusiness.ApplyCouponDetOnOrderAsync(validProducts, order, couponDet, couponCalcResult, token).ConfigureAwait(false);
                    }
                }
                else if (couponDet?.ProductGroupList?.Any() == true && couponDet?.ProductContains == true && dicProductGroupRelation != null && dicProductGroupRelation.Any())
                {
                    // گروه شامل
                    List<OrderDetailBusiness> validProducts;

                    List<Guid> lstGuid = new List<Guid>();

                    // Intersect gives the distinct group guids that belong to some order product
                    // and are also named by the detail.
                    var res = dicProductGroupRelation?
                        .SelectMany(q => q.Value)?
                        .Intersect(couponDet.ProductGroupList?.Select(q => q.EntityGuid));

                    if (res?.Any() == true)
                    {
                        foreach (var item in res)
                        {
                            // Example: P1 is in groups G1 and G2, P2 is in G3, and the detail
                            // names G2; the intersection is G2, so lstGuid holds P1 and only P1's
                            // lines qualify. A product can be added more than once, which only
                            // matters for Contains.
                            var a = dicProductGroupRelation.Where(q => q.Value.Contains(item));

                            if (a?.Any() == true)
                            {
                                lstGuid.AddRange(a.Select(q => q.Key));
                            }
                        }
                    }

                    if (lstGuid?.Any() != true)
                        return;

                    validProducts = order.ListKala.Where(q => lstGuid.Contains(q.ProductGuid))?.ToList();

                    if (validProducts?.Any() == true)
                    {
                        await OrderCouponRelationReportBusiness.ApplyCouponDetOnOrderAsync(validProducts, order, couponDet, couponCalcResult, token).ConfigureAwait(false);
                    }
                }
                else if (couponDet?.ProductList?.Any() == true && !couponDet?.ProductContains == true)
                {
                    // کالا غیر شامل
                    List<OrderDetailBusiness> validProducts = order.ListKala.Where(q => !couponDet.ProductList.Select(a => a.EntityGuid).Contains(q.ProductGuid))?.ToList();

                    if (validProducts?.Any() == true)
                    {
                        await OrderCouponRelationReportBusiness.ApplyCouponDetOnOrderAsync(validProducts, order, couponDet, couponCalcResult, token).ConfigureAwait(false);
                    }
                }
                else if (couponDet?.ProductGroupList?.Any() == true && !couponDet?.ProductContains == true && dicProductGroupRelation != null && dicProductGroupRelation.Any())
                {
                    // گروه غیر شامل
                    List<OrderDetailBusiness> validProducts;
                    List<Guid> lstGuid = new List<Guid>();

                    // If every product has an empty group list, lstGuid stays empty and this
                    // detail gives no discount, even though no line is in an excluded group.
                    if (dicProductGroupRelation.Values.Any(v => v?.Any() == true))
                    {
                        // A line is kept when its product has no dictionary entry or none of its
                        // groups is excluded; this branch collects order-line Guid values, and the
                        // filter below matches on q.Guid to fit that.
                        lstGuid.AddRange(
                                order.ListKala.Where(q => !dicProductGroupRelation.TryGetValue(q.ProductGuid, out var groups) || groups?.Any(g => couponDet.ProductGroupList.Select(a => a.EntityGuid).Contains(g)) != true)?
                                    .Select(q => q.Guid)?
                                    .ToList()
                                    );
                    }

                    if (lstGuid?.Any() != true)
                        return;


                    validProducts = order.ListKala.Where(q => lstGuid.Contains(q.Guid))?.ToList();

                    if (validProducts?.Any() == true)
                    {
                        await OrderCouponRelationReportBusiness.ApplyCouponDetOnOrderAsync(validProducts, order, couponDet, couponCalcResult, token).ConfigureAwait(false);
                    }
                }
                else
                {
                    // This path is reached by details with no product or group filter, and by
                    // group filters when the dictionary is empty.
                    await OrderCouponRelationReportBusiness.ApplyCouponDetOnOrderAsync(order.ListKala?.ToList(), order, couponDet, couponCalcResult, token).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        #endregion

        /// <summary>
        /// A single permit is shared by every call in the process, so updates to any result's
        /// totals and rows are serialised, including coupons that run at the same time under
        /// Task.WhenAll.
        /// </summary>
        private static SemaphoreSlim calculateSemaphore = new SemaphoreSlim(1, 1);
        private static async Task ApplyCouponDetOnOrderAsync(
            List<OrderDetailBusiness> validProducts,
            OrderBusiness order,
            CouponDiscountDetailBusiness couponDet,
            OrderCouponRelationReportBusiness result,
            CancellationToken token)
        {
            // تخفیف , درصد تخفیف, فله
            try
            {
                // A token that is already cancelled makes this return quietly; cancellation after
                // this point makes WaitAsync throw OperationCanceledException instead.
                if (result == null || couponDet == null || validProducts?.Any() != true || token.IsCancellationRequested)
                    return;

                // The list is created here, before the semaphore is taken.
                result.DetailList ??= new List<OrderCouponRelationDeltailReportBusiness>();

                switch (couponDet.EnDiscountType)
                {

                    case EnDiscountType.Amount:

                        // تخفیف کلی
                        {
                            // The base comes from the whole order, not only the valid lines:
                            // TotalSum 1000, TotalTax 90, Avarez 10 and Discount 0 give 900.
                            decimal totalPrice = order.TotalSum - order.TotalTax - order.Avarez - order.Discount;

                            // AmountCoupon is used as a percentage of that base, so 10 turns 900
                            // into 90; Math.Round on decimal rounds midpoints to even by default.
                            decimal discount = Math.Round((totalPrice * couponDet.AmountCoupon) / 100, result.DigitForRound);

                            // A MaxDiscountPrice of 0 means no cap; with a cap of 50, the 90 above
                            // becomes 50.
                            if (couponDet.MaxDiscountPrice != 0 && discount > couponDet.MaxDiscountPrice)
                            {
                                discount = couponDet.MaxDiscountPrice;
                            }

                            // Whichever rule applies, no single discount may exceed the order's
                            // TotalSum.
                            if (discount > order.TotalSum)
                            {
                                discount = order.TotalSum;
                            }

                            // WaitAsync sits outside the try, so the finally block releases only a
                            // permit that was actually taken.
                            await calculateSemaphore.WaitAsync(token).ConfigureAwait(false);

                            try
                            {
                                result.CouponOrderDiscount += discount;

                                foreach (var item in validProducts)
                                {
                                    // The zero-discount rows record which lines the detail
                                    // covered, without counting the order-level amount again in
                                    // CouponDiscount.
                                    result.DetailList.Add
                                    (
                                     new OrderCouponRelationDeltailReportBusiness(
                                            couponDet.Guid,
                                            item.Guid,
                                            0)
                                     );
                                }

                            }
                            catch { throw; }
                            finally { calculateSemaphore?.Release(); }

                            break;
                        }
                    case EnDiscountType.Flat:

                        // فله 
                        {
                            // AmountCoupon is a fixed order-level amount here and does not grow
                            // with the number of covered lines.
                            decimal discount = couponDet.AmountCoupon;

                            if (couponDet.MaxDiscountPrice != 0 && discount > couponDet.MaxDiscountPrice)
                            {
                                discount = couponDet.MaxDiscountPrice;
                            }

                            if (discount > order.TotalSum)
                            {
                                discount = order.TotalSum;
                            }

                            await calculateSemaphore.WaitAsync(token).ConfigureAwait(false);

                            try
                            {
                                result.CouponOrderDiscount += discount;

                                foreach (var item in validProducts)
                                {
                                    result.DetailList.Add
                                    (
                                     new OrderCouponRelationDeltailReportBusiness(
                                            couponDet.Guid,
                                            item.Guid,
                                            0)
                                    );
                                }

                            }
                            catch { throw; }
                            finally { calculateSemaphore?.Release(); }

                            break;
                        }
                    case EnDiscountType.Percent:

                        // درصد
                        {
                            foreach (var orderDet in validProducts)
                            {
                                // Example: Price 200, Quantity 3 and row Discount 50 give 550, and
                                // an AmountCoupon of 10 turns this into 55 for that line.
                                decimal discount = Math.Round((((orderDet.Price * orderDet.Quantity) - orderDet.Discount) * couponDet.AmountCoupon) / 100, result.DigitForRound);

                                // The cap is checked for each line, so the total across lines can
                                // still be more than MaxDiscountPrice.
                                if (couponDet.MaxDiscountPrice != 0 && discount > couponDet.MaxDiscountPrice)
                                {
                                    discount = couponDet.MaxDiscountPrice;
                                }

                                if (discount > order.TotalSum)
                                {
                                    discount = order.TotalSum;
                                }

                                // The semaphore is taken and released once per line, so other
                                // calls can add rows between two lines of this detail.
                                await calculateSemaphore.WaitAsync(token).ConfigureAwait(false);

                                try
                                {
                                    result.DetailList.Add(
                                        new OrderCouponRelationDeltailReportBusiness(
                                                couponDet.Guid,
                                                orderDet.Guid,
                                                discount)
                                        );
                                }
                                catch { throw; }
                                finally { calculateSemaphore?.Release(); }
                            }

                            break;
                        }
                    case EnDiscountType.PerItem:

                        // تخفیف به ازای هر ردیف 
                        {
                            foreach (var orderDet in validProducts)
                            {
                                // Each covered line gets the same fixed amount: three lines at 20
                                // give 60 in DetailList, and each line is capped on its own.
                                decimal discount = couponDet.AmountCoupon;

                                if (couponDet.MaxDiscountPrice != 0 && discount > couponDet.MaxDiscountPrice)
                                {
                                    discount = couponDet.MaxDiscountPrice;
                                }

                                if (discount > order.TotalSum)
                                {
                                    discount = order.TotalSum;
                                }

                                await calculateSemaphore.WaitAsync(token).ConfigureAwait(false);

                                try
                                {
                                    result.DetailList.Add(
                                        new OrderCouponRelationDeltailReportBusiness(
                                                couponDet.Guid,
                                                orderDet.Guid,
                                                discount)
                                        );
                                }
                                catch { throw; }
                                finally { calculateSemaphore?.Release(); }
                            }
                            break;
                        }
                    default:
                        // An unrecognised discount type is logged and then rethrown by the outer
                        // handler. From a detail-level calculation, the caller logs it again and
                        // passes it on.
                        throw new NotImplementedException();

                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        #endregion

        #endregion

        #endregion
    }
}
