/*
 * Wraps one TCP connection for the modem's packet traffic. A connection either comes from an
 * existing TcpClient, whose read loop starts at once, or is opened to an IP and port in the
 * background. In the second case it retries every 10 seconds until it succeeds, then sends a
 * greeting, raises Connect and starts the same loop. The loop registers the instance in the Dal
 * client list, reads chunks of up to 4096 bytes, drops greeting and control messages and hands
 * every other chunk to the OnRecieved callback. Send writes packets on a background task, and
 * CloseConnection tears the client down and raises DisConnect.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using PacketParser.Entities;
using Serilog;

namespace Modem.TCP
{
    public class TcpClientCls : ConnectionData
    {
        #region delegates

        public delegate void ConnectEventHandler(TcpClientCls sender);
        public event ConnectEventHandler? Connect;

        public delegate void DisConnectEventHandler(TcpClientCls sender);
        public event DisConnectEventHandler? DisConnect;

        #endregion
        #region Fields
        private TcpClient? _TcpClient;
        private string _IP = "";
        /// <summary>
        /// Default port, replaced by the IP and port constructor.
        /// </summary>
        private int _Port = 7599;
        private DateTime _LastDataRecived;

        /// <summary>
        /// False when no client is set, which also ends the read loop after CloseConnection clears
        /// the client.
        /// </summary>
        public bool Connected => _TcpClient?.Connected ?? false;

        #endregion
        /// <summary>
        /// Closes the stream and the client and clears the reference, so Connected turns false and
        /// Send returns early. DisConnect is raised whenever the close steps do not throw,
        /// including when no client was set.
        /// </summary>
        public void CloseConnection()
        {
            try
            {
                _TcpClient?.GetStream()?.Close();
                _TcpClient?.Close();
                _TcpClient = null;
                OnDisConnect(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #region New
        /// <summary>
        /// Takes an already connected client; if client is null, the read loop fails on GetStream,
        /// logs the error and closes.
        /// </summary>
        public TcpClientCls(string contextGuid, TcpClient? client, Action<TcpClientCls, TcpEventArgs> OnRecieved)
        {
            try
            {
                ContextGuid = contextGuid;
                _LastDataRecived = DateTime.Now;

                _TcpClient = client;
                RunHandleClientComm(OnRecieved);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public TcpClientCls(string contextGuid, string IP, int Port, Action<TcpClientCls, TcpEventArgs> OnRecieved)
        {
            try
            {
                ContextGuid = contextGuid;
                _LastDataRecived = DateTime.Now;

                _IP = IP;
                _Port = Port;
                Initialize_Client(OnRecieved);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        public void Initialize_Client(Action<TcpClientCls, TcpEventArgs> OnRecieved)
        {
            try
            {
                // Connecting runs on the thread pool, so the constructor returns before the
                // connection exists.
                Task.Run(() => Connect2ServerAsync(OnRecieved));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        const string SendString = " @*@* ";
        const string ReciveString = " *@*@ ";

        /// <summary>
        /// The TcpClient constructor connects synchronously. Any failure, including one while
        /// writing the greeting, waits 10 seconds and schedules another attempt, with no limit on
        /// the number of attempts.
        /// </summary>
        private async Task Connect2ServerAsync(Action<TcpClientCls, TcpEventArgs> OnRecieved)
        {
            try
            {
                byte[] reconnectBytes = Encoding.ASCII.GetBytes("Reconnect test");
                _TcpClient = new TcpClient(_IP, _Port);
                _TcpClient.GetStream().Write(reconnectBytes, 0, reconnectBytes.Length);
                OnConnect(this);
                Task.Run(() => HandleClientCommAsync(OnRecieved));
            }
            catch (Exception)
            {
                await Task.Delay(10 * 1000).ConfigureAwait(false);
                Task.Run(() => Connect2ServerAsync(OnRecieved));
            }
        }
        private void OnConnect(TcpClientCls sender)
        {
            Connect?.Invoke(sender);
        }
        private void OnDisConnect(TcpClientCls sender)
        {
            DisConnect?.Invoke(sender);
        }
        private void RunHandleClientComm(Action<TcpClientCls, TcpEventArgs> OnRecieved)
        {
            Task.Run(() => HandleClientCommAsync(OnRecieved));
        }

        private async Task HandleClientCommAsync(Action<TcpClientCls, TcpEventArgs> OnRecieved)
        {
            // line records the last step reached, and the error logs include it as Line:N to show
            // where a failure happened.
            int line = 0;
            try
            {
                Dal.Dal.Instance.ClientList_Add(this);
                line = 1;
                NetworkStream clientStream = _TcpClient.GetStream();
                line = 2;
                _LastDataRecived = DateTime.Now;
                line = 3;
                line = 4;
                while (Connected)
                {
                    line = 5;
                    int lData = 0;
                    line = 6;
                    // The buffer is allocated afresh on each pass, so bytes from an earlier read
                    // never mix into this chunk; only 4096 of its 4097 bytes are filled.
                    byte[] bytesFrom = new byte[4097];
                    try
                    {
                        line = 7;
                        lData = clientStream.Read(bytesFrom, 0, 4096);
                    }
                    catch (Exception ex)
                    {
                        // A failed read is logged and retried after one second, and the loop then
                        // checks Connected again.
                        PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                        line = 10;
                        await Task.Delay(1000).ConfigureAwait(false);
                        line = 11;
                        continue;
                    }
                    // A read of zero bytes: the peer closed the connection, so it is closed here too.
                    if (lData == 0)
                    {
                        CloseConnection();
                        return;
                    }
                    line = 12;
                    bool hasData = false;
                    line = 13;
                    if (bytesFrom != null)
                    {
                        line = 14;
                        // Scans the whole buffer for a nonzero byte; a chunk made only of zero
                        // bytes, for example four NUL bytes, is skipped after a one-second wait.
                        for (int i = 0; i < bytesFrom.Length; i++)
                        {
                            line = 16;
                            if (bytesFrom[i] != 0)
                            {
                                line = 17;
                                hasData = true;
                                break;
                            }
                        }
                    }
                    line = 18;
                    if (hasData == false || lData == 0)
                    {
                        line = 19;
                        await Task.Delay(1000).ConfigureAwait(false);
                        continue;
                    }
                    line = 20;
                    _LastDataRecived = DateTime.Now;
                    line = 21;
                    // Only the bytes read are decoded: the rest of the buffer is zeros.
                    string data = Encoding.UTF8.GetString(bytesFrom, 0, lData);
                    line = 22;
                    // Case-insensitive prefix checks drop messages that start with TCP CallerID,
                    // with the Reconnect test greeting this class sends, or with ReciveString, so
                    // a peer running this same loop does not forward the greeting.
                    if (data.ToUpper().StartsWith("TCP CallerID".ToUpper()) ||
                        data.ToUpper().StartsWith("Reconnect test".ToUpper()) ||
                        data.ToUpper().StartsWith(ReciveString.ToUpper()))
                    {
                        line = 23;
                    }
                    else
                    {
                        line = 24;
                        // The event carries the full buffer, the decoded text and this
                        // connection's Guid; the IP text and port 0 are fixed here rather than
                        // taken from the socket.
                        TcpEventArgs tcpEventArgs = new TcpEventArgs(ContextGuid, Guid, bytesFrom, data, "!!!!!!!!!", 0);
                        OnRecieved(this, tcpEventArgs);
                    }
                }
            }
            catch (IOException)
            {
                // An IOException, or any other error outside the guarded read, ends the loop and
                // closes the connection.
                CloseConnection();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex, $"Line:{line}");
                CloseConnection();
            }
        }

        /// <summary>
        /// Sends a packet to the connected endpoint.
        /// </summary>
        public void Send(PacketParser.Packet pack)
        {
            // The write happens on the thread pool, so the caller is not blocked and write errors
            // surface only in the log.
            Task.Run(async () => await SendNewData_(pack).ConfigureAwait(false));
        }

        private async Task SendNewData_(PacketParser.Packet pack)
        {
            try
            {
                // Returns quietly when no client is set, for example after CloseConnection.
                if (_TcpClient == null)
                    return;
                NetworkStream stream = _TcpClient.GetStream();
                var btSend = pack.ToBytes();
                stream.Write(btSend, 0, btSend.Length);
                stream.Flush();

            }
            catch (Exception ex)
            {
                // Errors whose message mentions a forcibly closed connection or a non-connected
                // socket are not logged; the comparison ignores case.
                if (!ex.Message.ToLower().Contains("An existing connection was forcibly closed".ToLower()) &&
                    !ex.Message.ToLower().Contains("The operation is not allowed on non-connected sockets".ToLower()))
                {
                    Log.Error(ex, "");
                }
            }
        }
        #endregion
        public string ContextGuid { get; set; }
    }
}
