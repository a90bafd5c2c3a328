using System;
using System.Threading.Tasks;

namespace Pos2PC
{
    /// <summary>
    /// The Asan Pardakht terminal over the network (PosInterface): one sale at a time; the reply is kept in the
    /// properties (read as SamanKishPOS's) and raised through pos_DataRecived.
    /// </summary>
    public class AsanPardakhtPOS
    {
        public delegate void pos_DataRecivedEventHandler(AsanPardakhtPOS sender, PosInterface.TransactionResult e);
        public event pos_DataRecivedEventHandler pos_DataRecived;

        private readonly PosInterface.PcPosClient _client;

        public AsanPardakhtPOS(string ip, long port, int timeoutMs)
        {
            _client = new PosInterface.PcPosClient(ip, port, timeoutMs);
        }

        /// <summary>
        /// Starts the sale on a pool thread; the reply arrives later through pos_DataRecived.
        /// </summary>
        public void StartTransaction(decimal price, int waitMs)
        {
            Task.Run(async () =>
            {
                PosInterface.TransactionResult result;
                try
                {
                    result = await _client.SaleAsync((long)price, waitMs);
                }
                catch (Exception ex)
                {
                    Serilog.Log.Error(ex, "");
                    result = new PosInterface.TransactionResult { ResponseCode = "-1", Message = ex.Message };
                }
                HasError = !result.Succeeded;
                CardNumber = result.CardNumber;
                MerchantCode = result.MerchantCode;
                SequenceNumber = result.TraceNumber;
                ReferenceNumber = result.ReferenceNumber;
                TerminalCode = result.TerminalId;
                ErrorMessage = result.Message;
                pos_DataRecived?.Invoke(this, result);
            });
        }

        public bool HasError { get; private set; } = true;
        public string CardNumber { get; private set; } = "";
        public string MerchantCode { get; private set; } = "";
        public string SequenceNumber { get; private set; } = "";
        public string ReferenceNumber { get; private set; } = "";
        public string TerminalCode { get; private set; } = "";
        public string ErrorMessage { get; private set; } = "";
    }
}
