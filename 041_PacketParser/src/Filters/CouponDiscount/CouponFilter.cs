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

        public System.Collections.Generic.List<PacketParser.Entities.EnCouponMode> ModeList { get; set; }

        public bool? AutoGenerate { get; set; }

        public bool? IsExpired { get; set; }

        // What the coupon filter window (frmCouponFilter) also gathers: usage, server state and the user.
        public PacketParser.Entities.EnCouponUsageType UsingStatus { get; set; }

        public PacketParser.Entities.ServerStatusForClient ServerStatus { get; set; } = PacketParser.Entities.ServerStatusForClient.None;

        public Guid? CashierGuid { get; set; }

        /// <summary>
        /// The mode, generation and expiry filters apply only once a mode list is set.
        /// </summary>
        public bool IsValid() => ModeList != null;
    }
}
