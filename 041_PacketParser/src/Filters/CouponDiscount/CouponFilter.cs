using System;

namespace PacketParser.Filters.CouponDiscount
{
    public class CouponFilter
    {
        public string CouponCode { get; set; }

        /// <summary>
        /// Defaults to true, so only active coupons are found unless Status is set to null or
        /// false.
        /// </summary>
        public bool? Status { get; set; } = true;

        public DateTime? DateFrom { get; set; }

        public DateTime? DateTo { get; set; }
    }
}
