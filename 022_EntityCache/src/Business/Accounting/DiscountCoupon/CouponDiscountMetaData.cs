/*
 * Wraps a single list of coupon SMS settings so they can travel together as one metadata object.
 */
using EntityCache.Business.Accounting.DiscountCoupon.Reports;
using System.Collections.Generic;

namespace EntityCache.Business.Accounting.DiscountCoupon
{
    public  class CouponDiscountMetaData
    {
       public List<CouponSmsSetting> CouponSmsSettingsList { get; set; }
    }
}
