/*
 * Wraps a TCP connection to a point-of-sale terminal behind IModem. Send connects on demand and
 * writes a message's built bytes, and the Receive overloads read whatever the terminal sends back.
 * Timeout is clamped to at least 10 seconds by SetTimeout and reaches the socket in two places: a
 * new TcpClient in Connect and the stream's read timeout in Receive. An IOException during a read
 * closes the connection and sets HasTimeoutError, so callers can tell a failed read from an empty
 * reply. CancelReceive and Disconnect tear the link down and swallow their own errors.
 */
using System;
using System.IO;
using System.Net.Sockets;
using PacketParser.Entities;
using PacketParser.PosToPc.Belrotor.Interface;

namespace PacketParser.PosToPc.Belrotor.Classes
{
    /// <summary>
    /// مودم سرویسس
    /// </summary>
    internal class NetworkModem : IModem
    {
        #region Constructor

        /// <summary>
        /// The timeout goes through SetTimeout, so null or 3000 becomes 10000. The client here is
        /// not yet connected, so SetTimeout only stores Timeout; the value reaches a socket when
        /// Connect creates its own client.
        /// </summary>
        public NetworkModem(EnBelrotorDeviceType deviceType, string ip, int port = 8888, int? timeout = 10000)
        {
            MediaType = EnBelrotorPcPosConnectionType.Lan;
            DeviceType = deviceType;
            IP = ip;
            Port = port;
            this.Connection = new TcpClient();
            SetTimeout(timeout);
        }

        #endregion Constructor

        #region Property

        public TcpClient Connection { get; private set; }

        public EnBelrotorDeviceType DeviceType { get; set; }

        public bool HasTimeoutError { get; set; }

        public string IP { get; private set; }

        public EnBelrotorPcPosConnectionType MediaType { get; set; }

        public int Port { get; private set; }

        public int Timeout { get; set; }

        #endregion Property

        #region Methods

        /// <summary>
        /// Acts only on a connected client and ignores any exception, so calling it twice or after
        /// the link dropped does nothing further.
        /// </summary>
        public void CancelReceive()
        {
            try
            {
                if ((this.Connection != null) && (this.Connection.Client != null) && this.Connection.Connected)
                {
                    this.Connection.GetStream().Close();
                    this.Connection.Client.Close();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// اتصال مودم به پایانه
        /// </summary>
        public void Connect()
        {
            // Rebuilds the client whenever there is no live connection, which is how the current
            // Timeout gets applied as both send and receive timeout. Connection errors are
            // rethrown to the caller.
            if ((this.Connection == null) || (this.Connection.Client == null) || !this.Connection.Connected)
            {
                this.Connection = new TcpClient
                {
                    SendTimeout = Timeout,
                    ReceiveTimeout = Timeout
                };
                try
                {
                    this.Connection.Client.Connect(IP, Port);
                }
                catch (Exception)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// قطع ارتباط مودم
        /// </summary>
        public void Disconnect()
        {
            // Client is set to null in finally even if shutdown fails, so later Receive calls
            // return empty and the next Send makes Connect build a fresh TcpClient.
            if ((this.Connection != null) && (this.Connection.Client != null) && this.Connection.Client.Connected)
                try
                {
                    this.Connection.Client.Disconnect(false);
                    this.Connection.Client.Shutdown(SocketShutdown.Both);
                }
                catch (Exception)
                {
                }
                finally
                {
                    this.Connection.Client = null;
                }
        }

        /// <summary>
        /// دریافت داده از مودم
        /// </summary>
        /// <returns></returns>
        public byte[] Receive()
        {
            // A missing or dropped connection gives the same empty array as a closed one, with
            // HasTimeoutError left unchanged.
            if ((this.Connection == null) || (this.Connection.Client == null) || !this.Connection.Connected)
                return new byte[] { };

            // Reads of up to 2048 bytes are repeated while more data is already waiting. The returned
            // array holds only the bytes actually received, and is empty if the terminal closed.
            var data = new byte[2048];

            try
            {
                // Reset on each call so the flag describes only this read.
                HasTimeoutError = false;

                var serverStream = this.Connection.GetStream();
                // If no byte arrives within Timeout, Read throws IOException, which is handled
                // below.
                serverStream.ReadTimeout = Timeout;

                return ReadAvailable(serverStream, data);
            }
            catch (IOException e)
            {
                // Closing here means the next Send reconnects through Connect.
                this.Connection.Close();
                HasTimeoutError = true;
                return new byte[] { };
            }
        }

        /// <summary>
        /// دریافت داده از مودم با زمان دلخواه
        /// </summary>
        /// <param name="timeout"></param>
        /// <returns></returns>
        public byte[] Receive(int timeout)
        {
            if ((this.Connection == null) || (this.Connection.Client == null) || !this.Connection.Connected)
                return new byte[] { };

            var data = new byte[2048];

            try
            {
                HasTimeoutError = false;

                var serverStream = this.Connection.GetStream();
                serverStream.Flush();
                // The stream keeps this value after the call; the parameterless Receive sets it
                // back to Timeout.
                serverStream.ReadTimeout = timeout;

                return ReadAvailable(serverStream, data);
            }
            catch (IOException e)
            {
                this.Connection.Close();
                HasTimeoutError = true;
                return new byte[] { };
            }
        }

        /// <summary>
        /// The first Read blocks until at least one byte arrives or the peer closes (count 0). The
        /// loop then continues only while bytes are already buffered. Example: a 3000-byte reply
        /// fully buffered is read as 2048 then 952, and DataAvailable then ends the loop.
        /// </summary>
        private static byte[] ReadAvailable(NetworkStream serverStream, byte[] data)
        {
            var received = new MemoryStream();
            int count;
            do
            {
                count = serverStream.Read(data, 0, 2048);
                received.Write(data, 0, count);
            } while (count > 0 && serverStream.DataAvailable);
            return received.ToArray();
        }

        /// <summary>
        /// ارسال داده به مودم
        /// </summary>
        /// <param name="message"></param>
        public void Send(PcPosBaseMessage message)
        {
            // Send connects by itself, so callers need not call Connect first; if connecting
            // throws, the exception reaches the caller and nothing is written.
            Connect();

            if ((this.Connection != null) && (this.Connection.Client != null) && this.Connection.Connected)
            {
                var serverStream = this.Connection.GetStream();
                var data = message.Build();

                serverStream.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Values below 10000 ms, or null, become 10000: 4000 gives 10000 while 15000 stays. The
        /// live socket is updated only when connected, but Timeout is always stored for the next
        /// Connect or Receive.
        /// </summary>
        public void SetTimeout(int? timeout)
        {
            if (!timeout.HasValue || timeout.Value < TimeSpan.FromSeconds(10).TotalMilliseconds)
            {
                timeout = (int) TimeSpan.FromSeconds(10).TotalMilliseconds;
            }

            try
            {
                if ((this.Connection != null) && (this.Connection.Client != null) && this.Connection.Connected)
                {
                    this.Connection.SendTimeout = timeout.Value;
                    this.Connection.ReceiveTimeout = timeout.Value;
                }
            }
            catch (Exception)
            {
            }

            Timeout = timeout.Value;
        }

        #endregion Methods
    }
}
