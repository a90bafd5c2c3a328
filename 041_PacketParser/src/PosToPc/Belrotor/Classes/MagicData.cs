/*
 * Holds amount, bill number, merchant, request and terminal identifiers as strings; the
 * constructor sets each one to an empty string, so none of them starts as null.
 */
namespace PacketParser.PosToPc.Belrotor.Classes
{
    public class MagicData
    {
        public string Amount { get; set; }
        public string BillNo { get; set; }
        public string MerchantId { get; set; }
        public string RequestId { get; set; }
        public string TerminalId { get; set; }

        public MagicData()
        {
            this.RequestId = string.Empty;
            this.TerminalId = string.Empty;
            this.MerchantId = string.Empty;
            this.BillNo = string.Empty;
            this.Amount = string.Empty;
        }
    }
}
