/*
 * Declares AnbarGardani defaults with only the two base integers, no InsertFromClients.
 */
namespace PacketParser.Access.SanadStatusAccess.DefautAccess
{
    public class AnbarGardaniDefaultSanadStatusAccess : BaseDefaultSanadStatusAccess
    {
    }
}
