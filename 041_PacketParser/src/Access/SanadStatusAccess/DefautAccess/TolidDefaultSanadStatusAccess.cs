/*
 * Adds no members to BaseDefaultSanadStatusAccess, giving Tolid its own separate type.
 */
namespace PacketParser.Access.SanadStatusAccess.DefautAccess
{
    public class TolidDefaultSanadStatusAccess : BaseDefaultSanadStatusAccess
    {
    }
}
