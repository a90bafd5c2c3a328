using EntityCache.Business.Accounting.DiscountCoupon;

namespace EntityCache.Core.Repository.Accounting.DiscountCoupon
{
    /// <summary>
    /// Links of coupon-discount details to the entities they apply to.
    /// </summary>
    public interface ICouponDiscountEntityRelationRepository : INoGuidRepository<CouponDiscountEntityRelationBusiness>
    {
    }
}
