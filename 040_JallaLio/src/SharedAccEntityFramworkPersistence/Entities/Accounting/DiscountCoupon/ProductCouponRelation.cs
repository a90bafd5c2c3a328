/*
 * Maps table Acc_ProductCouponRelation. Each row joins a product to a coupon detail by ProductGuid
 * and DiscountCouponDetailGuid, with a decimal Quantity and an EnDiscountCoupon type.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.Json.Serialization;
using JallaLio.Entities;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;

namespace SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;

[Table("Acc_ProductCouponRelation")]
public class ProductCouponRelation : IProductCouponRelation
{
    public Guid ProductGuid { get; set; }
    public Guid DiscountCouponDetailGuid { get; set; }
    public decimal Quantity { get; set; }
    public EnDiscountCoupon Type { get; set; }
    public Product Product { get; set; }
    public CouponDiscountDetail Coupon { get; set; }
}
