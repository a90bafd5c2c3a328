/*
 * Two integer defaults named Add and Edit, zero until assigned. SarNakhAccess creates one eagerly.
 */
namespace PacketParser.Access.SanadStatusAccess.DefautAccess.Other
{
    public class SarNakhDefaultSanadStatusAccess
    {
        public int Add { get; set; }
        public int Edit { get; set; }
    }
}
