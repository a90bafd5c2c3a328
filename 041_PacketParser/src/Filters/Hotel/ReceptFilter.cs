/*
 * Holds optional receipt search criteria: a date range, a customer and a total price range.
 */
using System;

namespace PacketParser.Filters.Hotel
{
    public class ReceptFilter
    {
        public DateTime? DateFrom { get; set; } = null;
        public DateTime? DateTo { get; set; } = null; 
        
        public Guid? CustomerGuid { get; set; } = null;
        /// <summary>
        /// The price bounds default to 0, not null, so an unset bound cannot be told apart from a
        /// bound of zero.
        /// </summary>
        public decimal TotalPriceFrom { get; set; } = 0;
        public decimal TotalPriceTo { get; set; } = 0;
       
    }
}
