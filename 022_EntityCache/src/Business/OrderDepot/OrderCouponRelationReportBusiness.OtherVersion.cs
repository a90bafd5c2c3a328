/*
 * Computes, for one order, how much discount each of a list of coupons would give, without
 * changing the order. The public CalculateAsync filters the coupon guids, refuses orders that
 * already carry a discount, and runs one per-coupon calculation per guid concurrently. Each
 * per-coupon run loads the coupon, copies its title, expiry and the order total, then walks the
 * coupon's detail rows in sequence. Each detail row picks the order lines it applies to, and
 * ApplyCouponDetOnOrderAsync either adds an order-level amount to CouponOrderDiscount or adds
 * per-line entries to DetailList. CouponDiscount and OrderSumAfterDiscount are derived from these
 * values each time they are read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Business.InputOutput;

namespace EntityCache.Business.OrderDepot
{
    public class OrderCouponRelationReportBusiness : IHasContext
    {



        /// <summary>
        /// One static semaphore with a count of 1, shared by every instance and every call. Each
        /// addition to CouponOrderDiscount or DetailList is made while holding it, because the
        /// per-coupon calculations run at the same time under Task.WhenAll.
        /// </summary>
        private static SemaphoreSlim calculateSemaphore = new SemaphoreSlim(1, 1);

        public Guid CouponGuid { get; set; }
        public string Title { get; set; }
        public DateTime? DateTo { get; set; }
        public decimal OrderSum { get; set; }
        public decimal CouponOrderDiscount { get; set; }
        /// <summary>
        /// Order-level amount plus every per-line discount, with a null DetailList counting as
        /// zero. For example, CouponOrderDiscount 50 with line discounts 10 and 15 gives 75.
        /// </summary>
        public decimal CouponDiscount => CouponOrderDiscount + (DetailList?.Sum(q => q.Discount) ?? decimal.Zero);
        /// <summary>
        /// With OrderSum 1000 and CouponDiscount 75 this is 925. It is not floored at zero.
        /// </summary>
        public decimal OrderSumAfterDiscount => OrderSum - CouponDiscount;


        public string ContextGuid { get; set; }
        public bool IsChecked { get; set; }
        
        /// <summary>
        /// Created on the first applied detail row, so it stays null when no detail row matched any
        /// order line.
        /// </summary>
        public List<OrderCouponRelationDeltailReportBusiness> DetailList { get; private set; }

        public OrderCouponRelationReportBusiness(string contextGuid)
        {
            ContextGuid = contextGuid;
        }


        /// <summary>
        /// Returns null when no non-empty coupon guid remains, when the order has no lines, or when
        /// the order already has an order or row discount. Otherwise it returns one result per
        /// coupon, in the order of couponGuidList. Exceptions are logged and rethrown.
        /// </summary>
        public static async Task<List<OrderCouponRelationReportBusiness>> CalculateAsync(string contextGuid, OrderBusiness order,List<Guid> couponGuidList, CancellationToken token)
        {
            try
            {
                couponGuidList = couponGuidList?.Where(q => q != Guid.Empty).ToList();
                if (couponGuidList?.Any() != true || order?.ListKala?.Any() != true) return null;
                if (order.Discount > 0 || order.DiscountRows > 0) return null;
                // Empty guids and empty orders were filtered out above, so the per-coupon overload
                // does not return null here. A coupon that is missing or has no details still
                // yields a result, with only ContextGuid set.
                return (await Task.WhenAll(couponGuidList.Select(q => CalculateAsync(contextGuid,order,q,token)))).ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
           
           
        }

        /// <summary>
        /// Exceptions raised while loading or processing the coupon are logged and swallowed. In
        /// that case the possibly half-filled result is still returned.
        /// </summary>
        private static async Task<OrderCouponRelationReportBusiness> CalculateAsync(string contextGuid, OrderBusiness order, Guid couponGuid, CancellationToken token)
        {
            var result = new OrderCouponRelationReportBusiness(contextGuid);
            try
            {
                if (couponGuid == Guid.Empty || order?.ListKala?.Any() != true) return null;
                var coupon = await CouponDiscountBusiness.GetAsync(contextGuid, couponGuid);
                // A missing coupon, or one without detail rows, yields an empty result rather than
                // null.
                if (coupon?.CouponDetailList?.Any() != true) return result;
                
                result.ContextGuid = contextGuid;
                result.CouponGuid = couponGuid;
                result.Title = coupon.Title;
                result.DateTo = coupon.DateTo;

                result.OrderSum = order.TotalSum;

                // Detail rows are awaited one after another, and all of them add into the same
                // result.
                foreach (var couponDet in coupon.CouponDetailList)
                {
                    await CalculateAsync(couponDet, order, result, token);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return result;
        }



        //برای محاسبه کد تخفیف یه جزئی = حالت خود فاکتور
        private static async Task CalculateAsync(CouponDiscountDetailBusiness couponDet, OrderBusiness order,OrderCouponRelationReportBusiness couponCalcResult, CancellationToken token)
        {
            try
            {
                //محدودیت کالایی
                if (couponDet?.ProductList?.Any() == true && couponDet?.ProductContains == true)
                {
                    var validProducts = order.ListKala.Where(q=>couponDet.ProductList.Select(a=>a.EntityGuid).Contains(q.ProductGuid)).ToList();
                    if (validProducts != null && validProducts.Any())
                    {
                        await ApplyCouponDetOnOrderAsync(validProducts, order, couponDet, couponCalcResult, token);
                    }
                    return;
                }

                if (couponDet?.ProductGroupList?.Any() == true && couponDet?.ProductContains == true)
                {
                    var validProducts = order.ListKala.Where(q => couponDet.ProductGroupList.Select(a=>a.EntityGuid).Contains(q.ProductGroupGuid)).ToList();
                    if (validProducts != null && validProducts.Any())
                    {
                        await ApplyCouponDetOnOrderAsync(validProducts, order, couponDet, couponCalcResult, token);
                    }
                    return;
                }

                // A ProductContains of false or null turns the list into an exclusion list.
                if (couponDet?.ProductList?.Any() == true && couponDet?.ProductContains != true)
                {
                    var validProducts = order.ListKala.Where(q => !couponDet.ProductList.Select(a=>a.EntityGuid).Contains(q.ProductGuid)).ToList();
                    if (validProducts != null && validProducts.Any())
                    {
                        await ApplyCouponDetOnOrderAsync(validProducts, order, couponDet, couponCalcResult, token);
                    }
                    return;
                }

                if (couponDet?.ProductGroupList?.Any() == true && couponDet?.ProductContains != true)
                {
                    var validProducts = order.ListKala.Where(q =>!couponDet.ProductGroupList.Select(a=>a.EntityGuid).Contains(q.ProductGroupGuid)).ToList();
                    if (validProducts != null && validProducts.Any())
                    {
                        await ApplyCouponDetOnOrderAsync(validProducts, order, couponDet, couponCalcResult, token);
                    }
                    return;
                }

                await ApplyCouponDetOnOrderAsync(order.ListKala.ToList(), order, couponDet, couponCalcResult, token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Does nothing when an argument is missing, when validProducts is empty, or when
        /// cancellation was already requested. A later cancellation makes WaitAsync throw, and that
        /// exception is logged and rethrown to the caller.
        /// </summary>
        private static async Task ApplyCouponDetOnOrderAsync(List<OrderDetailBusiness> validProducts, OrderBusiness order, 
                                                                CouponDiscountDetailBusiness couponDet,
                                                                OrderCouponRelationReportBusiness result,
                                                                CancellationToken token)
        {
            try
            {
                if (result == null || couponDet == null ||
                    validProducts?.Any() != true || token.IsCancellationRequested) return;

                result.DetailList ??= new List<OrderCouponRelationDeltailReportBusiness>();




                decimal discount;
                switch (couponDet.EnDiscountType)
                {
                    //کل فاکتور
                    case EnDiscountType.ActionOnOrder_Percent:
                        // The percentage is taken of the whole order total, not just the matched
                        // lines. For example, TotalSum 1000 at 12.5 gives 125.000, and with
                        // MaxDiscountPrice 100 the result is capped at 100. A MaxDiscountPrice of
                        // zero means no cap.
                        discount = Math.Round(order.TotalSum * couponDet.AmountCoupon / 100, 3);
                        if (couponDet.MaxDiscountPrice != decimal.Zero && discount > couponDet.MaxDiscountPrice)
                        {
                            discount = couponDet.MaxDiscountPrice;
                        }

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

                    //کل فاکتور
                    case EnDiscountType.ActionOnOrder_Amount:
                        // The fixed amount is added once per detail row, however many lines
                        // matched.
                        discount = couponDet.AmountCoupon;
                        if (couponDet.MaxDiscountPrice != decimal.Zero && discount > couponDet.MaxDiscountPrice)
                        {
                            discount = couponDet.MaxDiscountPrice;
                        }

                        await calculateSemaphore.WaitAsync(token);
                        try
                        {
                            if (result != null)
                                result.CouponOrderDiscount += discount;
                        }
                        finally
                        {
                            calculateSemaphore.Release();
                        }

                        break;


                    //   روی هر ردیف 
                    case EnDiscountType.ActionOnOrderDetail_Percent:
                        foreach (var orderDet in validProducts)
                        {
                            // The discount is computed per matched line and the cap applies to
                            // each line separately. For example, Price 200, Quantity 3 at 10 gives
                            // 60.000, and with a cap of 50 the line gets 50.
                            discount = Math.Round(orderDet.Price * orderDet.Quantity * couponDet.AmountCoupon / 100, 3);
                            if (couponDet.MaxDiscountPrice != decimal.Zero && discount > couponDet.MaxDiscountPrice)
                            {
                                discount = couponDet.MaxDiscountPrice;
                            }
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

                    case EnDiscountType.ActionOnOrderDetail_Amount:
                        foreach (var orderDet in validProducts)
                        {
                            // The fixed amount is given per matched line and is not multiplied by
                            // quantity. For example, two matched lines with an amount of 30
                            // produce two entries of 30, which adds 60 to CouponDiscount.
                            discount = couponDet.AmountCoupon;
                            if (couponDet.MaxDiscountPrice != decimal.Zero && discount > couponDet.MaxDiscountPrice)
                            {
                                discount = couponDet.MaxDiscountPrice;
                            }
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
                        // Any other discount type throws here. The exception is logged, rethrown,
                        // and then logged again and swallowed by the detail-level caller, so that
                        // detail row contributes nothing.
                        throw new NotImplementedException();
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }




        }



    }
}
