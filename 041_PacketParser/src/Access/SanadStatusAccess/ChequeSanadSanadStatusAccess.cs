/*
 * Adds no members; it is BaseSanadStatusAccess under a separate type name.
 */
using PacketParser.Access.SanadStatusAccess;

namespace PacketParser.Access.SanadStatusAccess
{
    public class ChequeSanadSanadStatusAccess : BaseSanadStatusAccess
    {
    
    }
}
