// Stand-in for the PosInterface card-reader SDK (not served by any registry). No card reader is connected here:
// a sale is answered that no device is connected; it never approves a payment.
using System.Threading.Tasks;

namespace PosInterface
{
    /// <summary>The terminal's answer to one transaction.</summary>
    public class TransactionResult
    {
        public string ResponseCode { get; set; } = "";
        public string Message { get; set; } = "";
        public string CardNumber { get; set; } = "";
        public string MerchantCode { get; set; } = "";
        public string TraceNumber { get; set; } = "";
        public string ReferenceNumber { get; set; } = "";
        public string TerminalId { get; set; } = "";
        /// <summary>Only "00" is an approved transaction.</summary>
        public bool Succeeded => ResponseCode == "00";
    }

    /// <summary>The link to one terminal at an address and port.</summary>
    public class PcPosClient
    {
        public string Ip { get; }
        public long Port { get; }
        public int TimeoutMs { get; }

        public PcPosClient(string ip, long port, int timeoutMs)
        {
            Ip = ip;
            Port = port;
            TimeoutMs = timeoutMs;
        }

        /// <summary>Asks the terminal for a sale of the amount (rials).</summary>
        public Task<TransactionResult> SaleAsync(long amount, int waitMs)
        {
            return Task.FromResult(new TransactionResult
            {
                ResponseCode = "-1",
                Message = "دستگاه کارتخوان متصل نیست (" + Ip + ":" + Port + ")",
            });
        }
    }
}
