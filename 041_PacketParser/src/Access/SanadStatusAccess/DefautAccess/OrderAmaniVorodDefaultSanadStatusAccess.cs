/*
 * Declares an empty subclass holding only the three inherited sync status integers.
 */
namespace PacketParser.Access.SanadStatusAccess.DefautAccess
{
    public class OrderAmaniVorodDefaultSanadStatusAccess : BaseSyncDefaultSanadStatusAccess
    {
    }
}
