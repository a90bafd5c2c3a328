/*
 * Declares an empty subclass with only the two base status integers.
 */
namespace PacketParser.Access.SanadStatusAccess.DefautAccess
{
    public class ResidDefaultSanadStatusAccess : BaseDefaultSanadStatusAccess
    {
    }
}
