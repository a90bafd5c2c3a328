/*
 * Stands alone with one InsertFromAccounting integer, not deriving from the shared base.
 */
namespace PacketParser.Access.SanadStatusAccess.DefautAccess
{
    public class SanadChequeDefaultSanadStatusAccess
    {
        public int InsertFromAccounting { get; set; }
    }
}
