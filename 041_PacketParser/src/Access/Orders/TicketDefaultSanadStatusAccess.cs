/*
 * Two integer defaults, Start and End, both zero until set. TicketAccess creates one eagerly.
 */
namespace PacketParser.Access.Orders
{
    public class TicketDefaultSanadStatusAccess
    {
        public int Start { get; set; }
        public int End { get; set; }
    }
}
