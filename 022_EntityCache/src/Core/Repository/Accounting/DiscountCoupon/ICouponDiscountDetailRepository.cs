/*
 * Declares one member beyond IPersistenceMasterRepository for CouponDiscountDetailBusiness: a
 * GetAllAsync that takes the CouponDiscountBusiness master and returns a plain Task with no result
 * value.
 */
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.DiscountCoupon;

namespace EntityCache.Core.Repository.Accounting.DiscountCoupon
{
    public interface ICouponDiscountDetailRepository:IPersistenceMasterRepository<CouponDiscountDetailBusiness>
    {
       Task GetAllAsync(CouponDiscountBusiness master, CancellationToken token, string tranName);
    }
}
