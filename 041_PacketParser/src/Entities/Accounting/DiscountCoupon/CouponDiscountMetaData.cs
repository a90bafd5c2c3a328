/*
 * Groups a coupon's SMS settings and its web usage records as two independently settable lists,
 * both of which start null.
 */
using System.Collections.Generic;

namespace PacketParser.Entities.Accounting.DiscountCoupon
{
    public class CouponDiscountMetaData
    {
        public List<CouponSmsSetting> CouponSmsSettingsList { get; set; }
        public List<WebCouponDiscountUsages> Usages { get; set; }
    }
}
