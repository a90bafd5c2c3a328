/*
 * Contract linking a customer Guid to a coupon detail Guid, marked Contains or NotContains.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.DiscountCoupon
{
    public interface ICustomerCouponRelation
    {
        Guid CustomerGuid { get; set; }
        Guid DiscountCouponDetailGuid { get; set; }
        EnDiscountCoupon Type { get; set; }
    }
}
