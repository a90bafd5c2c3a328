/*
 * Holds two decimal ticket counts, all and open, both starting at 0.
 */
namespace PacketParser.Filters
{
    public class TicketDetCountFilter
    {
        public decimal TicketCount { get; set; }
        public decimal TicketOpenCount { get; set; }
    }
}
