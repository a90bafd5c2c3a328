// Stand-in for the SSP1126.PcPos card-reader SDK (not served by any registry). No card reader is connected here:
// a purchase is answered, through PosResultReceived, that no device is connected; it never approves a payment.
using System;
using System.Net;
using System.Threading.Tasks;
using SSP1126.PcPos.Infrastructure;

namespace SSP1126.PcPos.BaseClasses
{
    public delegate void PosResultReceivedEventHandler(PosResult posResult);

    public class PcPosFactory : IDisposable
    {
        /// <summary>The code the stand-in answers with: the terminal did not answer.</summary>
        public const string NoDeviceResponseCode = "-1";

        private string _ip;
        private AsyncType _asyncType = AsyncType.Enable;
        private bool _disposed;

        public event PosResultReceivedEventHandler PosResultReceived;

        /// <summary>Takes the terminal's network address; false when it is not an IP address.</summary>
        public bool SetLan(string ip)
        {
            if (!IPAddress.TryParse(ip ?? "", out _))
                return false;
            _ip = ip;
            return true;
        }

        public void Initialization(ResponseLanguage language = ResponseLanguage.Farsi, int retryCount = 0, AsyncType asyncType = AsyncType.Enable)
        {
            _asyncType = asyncType;
        }

        /// <summary>Starts a purchase of the amount; the answer comes through PosResultReceived.</summary>
        public void PcStarterPurchase(string amount, string payerId = null, string billId = null, string description = "", string extra = null)
        {
            if (_disposed)
                throw new ObjectDisposedException(nameof(PcPosFactory));
            var result = new PosResult
            {
                ResponseCode = NoDeviceResponseCode,
                ResponseDescription = "دستگاه کارتخوان متصل نیست" + (string.IsNullOrEmpty(_ip) ? "" : " (" + _ip + ")"),
                CardNumberMask = "",
                TraceNumber = "",
                RRN = "",
                TerminalId = "",
            };
            if (_asyncType == AsyncType.Enable)
                Task.Run(() => PosResultReceived?.Invoke(result));
            else
                PosResultReceived?.Invoke(result);
        }

        public void Dispose()
        {
            _disposed = true;
            PosResultReceived = null;
        }
    }
}
