/*
 * Receipt filter by optional date range and customer, plus a total-price range whose bounds
 * default to zero.
 */
using System;

namespace PacketParser.Filters.Hotel
{
    public class ReceiptFilter
    {
        public DateTime? DateFrom { get; set; }

        public DateTime? DateTo { get; set; }

        public Guid? CustomerGuid { get; set; }

        public decimal TotalPriceFrom { get; set; }

        public decimal TotalPriceTo { get; set; }
    }
}
