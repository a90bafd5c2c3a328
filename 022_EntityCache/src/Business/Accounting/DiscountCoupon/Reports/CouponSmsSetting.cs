/*
 * Plain data holder for one coupon SMS setting: a count, three boolean switches, a message text
 * and a send status.
 */
using PacketParser.Entities;
using System.Text.Json.Serialization;

namespace EntityCache.Business.Accounting.DiscountCoupon.Reports
{
    public class CouponSmsSetting
    {
        public int CountRemainderToExpire { get; set; }
        public bool SendSmsWhenAddCoupon { get; set; }
        public bool SendSmsWhenEditCoupon { get; set; }
        public bool CalculationWithEndDate { get; set; }
        public string SmSText { get; set; }
        /// <summary>
        /// Nullable, so a setting can exist with no status assigned yet.
        /// </summary>
        public PayamakSendStatus? Status { get; set; }
    }
}
