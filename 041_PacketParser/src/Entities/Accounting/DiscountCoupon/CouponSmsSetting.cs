/*
 * Plain data for one coupon SMS rule: send-on-add and send-on-edit flags, an end-date flag, a day
 * count, the message text and a send status. Nothing here acts on them.
 */
using System;

namespace PacketParser.Entities.Accounting.DiscountCoupon
{
    public class CouponSmsSetting
    {
        public Guid Guid { get; set; }
        public bool SendSmsWhenAddCoupon { get; set; }
        public bool SendSmsWhenEditCoupon { get; set; }
        public bool CalculationWithEndDate { get; set; }
        public int DayCount { get; set; }
        public string SmsText { get; set; }
        public PayamakSendStatus Status { get; set; }
    }
}
