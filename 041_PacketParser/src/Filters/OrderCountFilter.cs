/*
 * Holds four decimal order counts, each starting at 0.
 */
namespace PacketParser.Filters
{
    public class OrderCountFilter
    {
        public decimal ListCount { get; set; }
        public decimal DayCountOrder { get; set; }
        public decimal MonthCount { get; set; }
        public decimal WeekCount { get; set; }
    }
}
