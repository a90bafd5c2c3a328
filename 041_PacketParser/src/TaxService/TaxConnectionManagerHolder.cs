
/*
 * Holds one process-wide ITaxConnectionManager that any code can read or replace.
 */
namespace PacketParser.TaxService
{
    public class TaxConnectionManagerHolder
    {
        public static ITaxConnectionManager Instance { get; set; }
    }
}
