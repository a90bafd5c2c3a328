/*
 * Inherits everything from BaseSanadStatusAccess, and its empty constructor adds no behavior.
 */
namespace PacketParser.Access.SanadStatusAccess
{
    public class SarNakhSanadStatusAccess : BaseSanadStatusAccess
    {
        public SarNakhSanadStatusAccess()
        {

        }
    }
}
