/*
 * Adds no members to BaseSanadStatusAccess. TicketAccess keeps a list of these.
 */
namespace PacketParser.Access.SanadStatusAccess
{
    public class TicketSanadStatusAccess:BaseSanadStatusAccess
    {

    }
}
