/*
 * Adds no members to BaseSanadStatusAccess, giving Tolid its own status access type.
 */
namespace PacketParser.Access.SanadStatusAccess
{
    public class TolidSanadStatusAccess:BaseSanadStatusAccess
    {

    }
}
