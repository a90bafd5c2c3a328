/*
 * Holds one row of a coupon usage report: the coupon's title, status and date window, a user name,
 * and two usage counts. DateFromSh and DateToSh run the nullable dates through
 * Calendar.MiladiToShamsi on every read.
 */
using PacketParser;
using System;

namespace EntityCache.Business.Accounting.DiscountCoupon.Reports
{
    public class CouponDiscountReportBusiness
    {
        public Guid Guid { get; set; }
        public bool Status { get; set; }
        public string Title { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public string DateFromSh => Calendar.MiladiToShamsi(DateFrom);
        public string DateToSh => Calendar.MiladiToShamsi(DateTo);
        public string UserName { get; set; }
        public int CountCouponUseForUser { get; set; }
        public int CountCouponUse { get; set; }
    }
}
