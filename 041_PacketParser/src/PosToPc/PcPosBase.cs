using Serilog;
using System;
using System.Globalization;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;

namespace PacketParser.PosToPc
{
    /// <summary>
    /// A card reader (PC-POS) reached over a serial port or TCP. Send_transaction sends a purchase
    /// of Amount; the reader's reply is read into Response and handed to GetResponse. Messages are
    /// "LLLL" (length of the rest) followed by fields: a two-letter tag, a three-digit length and
    /// the value (PR processing code, AM amount). For a serial port Ip holds the port name and
    /// Port the baud rate.
    /// </summary>
    public class PcPosBase
    {
        public enum cnType
        {
            Com,
            RS232,
            SERIAL,
            Tcp,
            LAN,
            NET
        }

        /// <summary>
        /// Outcome of a transaction as the reply's response code gives it (0 is success).
        /// </summary>
        public enum Result
        {
            success = 0,
            failed = 1
        }

        public delegate void ResponseEventHandler(string raw_response);

        public event ResponseEventHandler GetResponse;

        /// <summary>
        /// Purchase amount in Rial, as text.
        /// </summary>
        public string Amount { get; set; }
        public cnType ConnectionType { get; set; } = cnType.Com;
        public string Ip { get; set; }
        public int Port { get; set; }

        /// <summary>
        /// Milliseconds to wait for the reader's reply.
        /// </summary>
        public int ReplyTimeout { get; set; } = 120000;

        public PCPOSResponceBase Response { get; } = new PCPOSResponceBase();

        /// <summary>
        /// Merchant code the reply carries (field MC).
        /// </summary>
        public string T2Merchant => Response.GetField("MC");

        protected string ComPort => Ip;
        protected int BaudRate => Port <= 0 ? 9600 : Port;
        protected SerialPort serialPort;
        protected byte[] finaMsg;
        private readonly StringBuilder _received = new StringBuilder();

        protected bool IsSerial => ConnectionType == cnType.Com || ConnectionType == cnType.RS232 || ConnectionType == cnType.SERIAL;

        public void Send_transaction()
        {
            finaMsg = BuildMessage();
            _received.Clear();
            if (IsSerial)
                SendToSerialPort();
            else
                SendToNetwork();
        }

        protected virtual byte[] BuildMessage()
        {
            var amount = Text.RemoveNoNumbers(Amount);
            var body = Field("PR", "000000") + Field("AM", amount);
            return Encoding.ASCII.GetBytes(body.Length.ToString("0000", CultureInfo.InvariantCulture) + body);
        }

        private static string Field(string tag, string value)
        {
            value = value ?? "";
            return tag + value.Length.ToString("000", CultureInfo.InvariantCulture) + value;
        }

        public virtual void SendToSerialPort()
        {
            try
            {
                serialPort?.Close();
                serialPort = new SerialPort(ComPort, BaudRate, Parity.None, 8, StopBits.One);
                serialPort.DataReceived += DataReceivedHandler;
                serialPort.ReadTimeout = ReplyTimeout;
                serialPort.Open();
                serialPort.DiscardInBuffer();
                serialPort.Write(finaMsg, 0, finaMsg.Length);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                serialPort?.Close();
                ReturnResponse("");
            }
        }

        protected virtual void SendToNetwork()
        {
            try
            {
                using var client = new TcpClient();
                client.ReceiveTimeout = ReplyTimeout;
                client.Connect(Ip, Port);
                using var stream = client.GetStream();
                stream.Write(finaMsg, 0, finaMsg.Length);
                var buffer = new byte[4096];
                while (!ReplyComplete())
                {
                    var read = stream.Read(buffer, 0, buffer.Length);
                    if (read <= 0)
                        break;
                    _received.Append(Encoding.ASCII.GetString(buffer, 0, read));
                }
                ReturnResponse(_received.ToString());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ReturnResponse(_received.ToString());
            }
        }

        /// <summary>
        /// Collects the bytes the reader sends; once the length prefix is satisfied the reply is
        /// handed on and the port closed.
        /// </summary>
        protected void DataReceivedHandler(object sender, SerialDataReceivedEventArgs e)
        {
            try
            {
                var port = (SerialPort)sender;
                _received.Append(port.ReadExisting());
                if (!ReplyComplete())
                    return;
                var reply = _received.ToString();
                port.DataReceived -= DataReceivedHandler;
                port.Close();
                ReturnResponse(reply);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private bool ReplyComplete()
        {
            var text = _received.ToString();
            return text.Length >= 4 && int.TryParse(text.Substring(0, 4), NumberStyles.None, CultureInfo.InvariantCulture, out var len) && text.Length >= len + 4;
        }

        protected void ReturnResponse(string rawResponse)
        {
            Response.RawResponse = rawResponse;
            GetResponse?.Invoke(Response.RawResponse);
        }
    }
}
