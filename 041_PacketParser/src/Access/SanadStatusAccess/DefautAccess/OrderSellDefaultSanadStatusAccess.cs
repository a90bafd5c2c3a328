/*
 * Extends the sync status defaults with three tax integers: the status after a send, after a
 * failure and after a success.
 */
namespace PacketParser.Access.SanadStatusAccess.DefautAccess
{
    public class OrderSellDefaultSanadStatusAccess : BaseSyncDefaultSanadStatusAccess
    {
        public int TaxStatusAfterSend { get; set; }
        public int TaxStatusAfterFailed { get; set; }
        public int TaxStatusAfterSuccess { get; set; }
    }
}
