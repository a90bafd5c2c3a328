/*
 * Per-sender request counts plus a SuccessRate. SuccessRate is set on its own and is never
 * computed from the counts here.
 */
namespace PacketParser.Entities.Accounting.TaxService
{
    public class WebSenderPerformanceModel
    {
        public string SenderId { get; set; }
        public int TotalRequests { get; set; }
        public int SuccessCount { get; set; }
        public int ErrorCount { get; set; }
        public decimal SuccessRate { get; set; }
    }
}
