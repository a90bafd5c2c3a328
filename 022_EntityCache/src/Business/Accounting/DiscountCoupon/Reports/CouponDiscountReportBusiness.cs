/*
 * Report row for one coupon, holding its title, date range, user, usage counts, type, mode and
 * server delivery status. Three values are derived on read: DateFromSh and DateToSh convert the
 * nullable dates to Shamsi strings through Calendar.MiladiToShamsi, and IsExpired compares DateTo
 * with local time, so a coupon with no end date never counts as expired. ServerStatusImage picks
 * an icon for the status.
 */
using System;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business.Accounting.DiscountCoupon.Reports
{
    public class CouponDiscountReportBusiness
    {
        public Guid Guid { get; set; }
        public Boolean Status { get; set; }
        
        public String Title { get; set; }

        public DateTime? DateFrom { get; set; }
        /// <summary>
        /// The nullable DateFrom is passed straight to the converter, so a missing date is handled
        /// there.
        /// </summary>
        public String DateFromSh => Calendar.MiladiToShamsi(DateFrom);
        public DateTime? DateTo { get; set; }
        public String DateToSh => Calendar.MiladiToShamsi(DateTo);
        public String UserName { get; set; }
        

        public Int32 CountCouponUseForUser { get; set; }
        public Int32 CountCouponUse { get; set; }
        
        public ServerStatusForClient ServerStatus { get; set; }
        public EnCouponType Type { get; set; }
        public EnCouponMode Mode { get; set; }
        public Int32 UsedCount { get; set; }
        public Boolean AutoGenerate { get; set; }
        /// <summary>
        /// True once the coupon's end date has passed.
        /// </summary>
        public Boolean IsExpired => DateTo.HasValue && DateTo.Value < DateTime.Now;
        /// <summary>
        /// Delivered and PartiallyDelivered share one icon. Any status not tested here, including
        /// values added to the enum later, falls through to the ServerStatusNone icon.
        /// </summary>
        public Byte[] ServerStatusImage
        {
            get
            {
                if (ServerStatus is ServerStatusForClient.Delivered or ServerStatusForClient.PartiallyDelivered)
                    return Utilities.ImageResourceManager.ServerStatusDelivered;
                if (ServerStatus == ServerStatusForClient.SentError)
                    return Utilities.ImageResourceManager.ServerStatusDeliveryFailed;
                if (ServerStatus == ServerStatusForClient.Sent)
                    return Utilities.ImageResourceManager.ServerStatusSent;
                if (ServerStatus == ServerStatusForClient.SentWaitForResult)
                    return Utilities.ImageResourceManager.ServerStatusSentError;
                
                return Utilities.ImageResourceManager.ServerStatusNone;
            }
        }

    }
}
