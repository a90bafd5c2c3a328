/*
 * Holds one link between a coupon detail and an order detail, with the discount that coupon gave
 * that order row; the constructor sets all three values once and nothing outside the class can
 * change them later.
 */
using System;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Entities.Interfaces.Accounting.Order;
using PacketParser.BusinessLayer;
using System.Collections.Concurrent;
using Serilog;
using EntityCache.Business;

namespace EntityCache.Business.OrderDepot
{
    public class OrderCouponRelationDeltailReportBusiness
    {
        public Guid CouponDetailGuid { get; private set; }
        public Guid OrderDetailGuid { get; private set; }
        public decimal Discount { get; private set; }
        public OrderCouponRelationDeltailReportBusiness(Guid couponDetGuid, Guid orderDetGuid, decimal discount)
        {
            CouponDetailGuid = couponDetGuid;
            OrderDetailGuid = orderDetGuid;
            Discount = discount;
        }
    }
}
