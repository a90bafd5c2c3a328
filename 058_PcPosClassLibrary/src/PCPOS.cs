// Stand-in for the terminal class of the card-reader library (PCPOS): card readers are devices that always refuse
// here, so it drives no terminal through the library's frame layer (NetworkManager, MessagePcPos, RecievedData's
// reply parsers). Every request is answered, through DataRecieved, that no device is connected; it never approves a
// payment.
using System;

namespace PcPosClassLibrary
{
    public class PCPOS
    {
        private readonly string _address;

        public event DataRecievedEventHandler DataRecieved;

        /// <summary>A terminal on the network.</summary>
        public PCPOS(int port, string ip)
        {
            _address = ip + ":" + port;
        }

        /// <summary>A terminal on a serial port.</summary>
        public PCPOS(string serialPortName)
        {
            _address = serialPortName;
        }

        public void SyncSale(long price) => Answer();

        public void SyncBillPayment(string billId, string paymentId) => Answer();

        public void SyncBalanceEnquiry() => Answer();

        public void Finish()
        {
        }

        public void Close()
        {
        }

        private void Answer()
        {
            var data = new RecievedData
            {
                HasError = true,
                ErrorMessage = "دستگاه کارتخوان متصل نیست (" + _address + ")",
            };
            DataRecieved?.Invoke(this, new DataRecievedArgs { recievedData = data });
        }
    }
}
