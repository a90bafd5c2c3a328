/*
 * Maps table Acc_CustomerCouponRelation. Each row joins a customer to a coupon detail by
 * CustomerGuid and DiscountCouponDetailGuid and tags the link with an EnDiscountCoupon type.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using JallaLio.Entities;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;

[Table("Acc_CustomerCouponRelation")]
public class CustomerCouponRelation : ICustomerCouponRelation
{
    public Guid CustomerGuid { get; set; }
    public Guid DiscountCouponDetailGuid { get; set; }
    public EnDiscountCoupon Type { get; set; }
    public JallaLio.Entities.Customer Customer { get; set; }
    public CouponDiscountDetail Coupon { get; set; }
}
