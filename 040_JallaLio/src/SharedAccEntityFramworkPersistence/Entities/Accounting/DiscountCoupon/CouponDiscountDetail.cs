/*
 * Maps table Acc_CouponDiscountDetail, one rule under a CouponDiscount reached through MasterGuid
 * and Master. It holds the coupon amount, minimum and maximum purchase and discount limits,
 * minimum quantity and item thresholds, and an EnDiscountType. A rule may point to a Gift and
 * links to products, customers and order details through relation rows. None of these limits are
 * checked against each other here.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using JallaLio.Entities.Details;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Accounting.DiscountCoupon;


namespace SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;

[Table("Acc_CouponDiscountDetail")]
public class CouponDiscountDetail : ICouponDiscountDetail
{
    [NotMapped]
    private DateTime _modified;

    [Key]
    public Guid Guid { get; set; }
    public string MetaData { get; set; }
    public decimal AmountCoupon { get; set; }
    public decimal MinBuy { get; set; }
    public decimal MaxBuy { get; set; }
    public decimal MinDiscountPrice { get; set; }
    public decimal MaxDiscountPrice { get; set; }
    public decimal MinQuantityInOrder { get; set; }
    public decimal MinOrderAghlam { get; set; }
    public bool Status { get; set; }
    public EnDiscountType EnDiscountType { get; set; }

    /// <summary>
    /// Raises any value older than 20 years before the current local time to that floor. A
    /// never-set instance still reads default(DateTime), since the clamp runs only in the setter.
    /// </summary>
    public DateTime Modified
    {
        get => _modified;
        set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
    }
    public Guid MasterGuid { get; set; }
    /// <summary>
    /// Nullable, so a rule can exist with no gift attached; the Gift navigation is then empty.
    /// </summary>
    public Guid? GiftGuid { get; set; }

    public CouponDiscount Master { get; set; }
    public Gift.Gift Gift { get; set; }
    public ICollection<ProductCouponRelation> ProductCouponRelation { get; set; }
    public ICollection<CustomerCouponRelation> CustomerCouponRelation { get; set; }
    public ICollection<OrderDetail> OrderDetails { get; set; }
}
