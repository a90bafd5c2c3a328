/*
 * A distinct type with exactly the members of BaseSanadStatusAccess; it declares none of its own.
 */
namespace PacketParser.Access.SanadStatusAccess
{
    public class AnbarGardaniSanadStatusAccess : BaseSanadStatusAccess
    {
      
    }
}
