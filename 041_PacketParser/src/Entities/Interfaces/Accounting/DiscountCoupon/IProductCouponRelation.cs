/*
 * Contract linking a product Guid to a coupon detail Guid, with a decimal quantity and a Contains
 * or NotContains flag.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting.DiscountCoupon
{
    public interface IProductCouponRelation
    {
        Guid ProductGuid { get; set; }
        Guid DiscountCouponDetailGuid { get; set; }
        decimal Quantity { get; set; }
        EnDiscountCoupon Type { get; set; }
    }
}
