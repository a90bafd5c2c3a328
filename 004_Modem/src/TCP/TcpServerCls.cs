/*
 * Runs a TCP listener on a configured port in a background task. It sends each new connection a
 * fixed ASCII greeting, wraps the connection in a TcpClientCls and adds it to a shared list. Send
 * broadcasts a packet to every client in that list. The list is locked both in the accept loop and
 * in Send. The constructor first starts a WinForms timer that ticks every 2000 ms and then
 * launches the accept loop with Task.Run.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Modem.Settings;
using PacketParser;
using Serilog;

namespace Modem.TCP
{
    public class TcpServerCls
    {
        private TcpListener _listener;
        private Thread _T_CloseDeactivatedConnections;
        private Task _T_server;
        private System.Windows.Forms.Timer _timerCloseConnections;
        private int _TCP_Port = 7599;
        private List<TcpClientCls> _ClientList = new List<TcpClientCls>();

        /// <summary>
        /// The constructor replaces this source before starting the loop; the accept loop and
        /// StopServer use that replacement.
        /// </summary>
        private CancellationTokenSource _T_serverToken =
            new CancellationTokenSource();

        public TcpServerCls(int tcpPort, WebContextHolder context, Action<TcpClientCls, TcpEventArgs> OnRecieved)
        {
            Context = context;
            // Runs before the accept loop starts. A System.Windows.Forms.Timer raises Tick only
            // through the message loop of the thread that created it.
            CloseDeactivatedConnections();
            _TCP_Port = tcpPort;
            // Must be set before Task.Run below, because StartServer_ reads _TCP_Port when it
            // creates the listener.
            _TCP_Port = tcpPort;
            _T_serverToken = new CancellationTokenSource();
            _T_server =Task.Run(()=> StartServer_(OnRecieved));
        }

        public WebContextHolder Context { get; private set; }

        public void Send(Packet pk)
        {
            try
            {
                // Shares this lock with the accept loop, so a client added during a broadcast
                // can't change the list mid-enumeration.
                lock (_ClientList)
                {
                    foreach (var clientCls in _ClientList)
                    {
                        clientCls.Send(pk);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private void CloseDeactivatedConnections()
        {
            // This field is null at construction, so the first call creates and starts the timer.
            if (_T_CloseDeactivatedConnections==null)
            {
                _timerCloseConnections = new System.Windows.Forms.Timer();
                _timerCloseConnections.Tick+=_timerCloseConnections_Tick;
                _timerCloseConnections.Interval = 2000;
                _timerCloseConnections.Start();
            }
        }

        private void _timerCloseConnections_Tick(object sender, EventArgs e)
        {
            _CloseDeactivatedConnections(sender, e);
        }


        private void _CloseDeactivatedConnections(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Cancellation is only noticed at the accept loop's next Res.HasError check, and that
        /// can't happen while AcceptTcpClient is blocked waiting for a connection.
        /// </summary>
        private void StopServer()
        {
            try
            {
                _T_serverToken?.Cancel();
                try
                {
                    _T_CloseDeactivatedConnections.Abort();
                    _T_CloseDeactivatedConnections = null;
                }
                catch
                {
                }

                try
                {
                    _T_serverToken.Cancel();

                    _T_server = null;
                }
                catch
                {
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }


        public async Task StartServer_(Action<TcpClientCls,TcpEventArgs> OnRecieved)
        {
            try
            {
                ReturnedSaveFuncInfo Res = new ReturnedSaveFuncInfo();


                // The loop returns whenever Res.HasError is set after the token is passed in. The
                // same check is repeated before each accept and each write below.
                Res.AddReturnedValue(_T_serverToken.Token);
                if (Res.HasError)
                    return;

                // Stops any earlier listener, which is needed when the catch below re-enters this
                // method and binds the same port again.
                _listener?.Stop();
                _listener = new TcpListener(_TCP_Port);
                _listener.Start();

                while (true)
                {
                    Res.AddReturnedValue(_T_serverToken.Token);
                    if (Res.HasError)
                        return;

                    // Blocks a thread-pool thread until a connection arrives.
                    var client = _listener.AcceptTcpClient();
                    var stream = client.GetStream();

                    var sendedData = "TCP CallerID\r\nwww.PelvoLor.example" + Environment.NewLine;
                    var arrSendedData = ASCIIEncoding.ASCII.GetBytes(sendedData);

                    try
                    {
                        Res.AddReturnedValue(_T_serverToken.Token);
                        if (Res.HasError)
                            return;
                        // The greeting goes out before the client is registered, so it is the
                        // first data every client receives.
                        stream.Write(arrSendedData, 0, arrSendedData.Length);
                        lock (_ClientList)
                        {
                            _ClientList.Add(new TcpClientCls(ContextGuid,client,OnRecieved));
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        return;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }
            }
            catch (Exception)
            {
                // Any failure outside the inner try, such as the port being in use at Start, waits
                // 10 s and then restarts the whole method. Each retry awaits a nested call, so the
                // call chain grows by one level per failure.
                await Task.Delay(10000);
                await StartServer_(OnRecieved);
            }
        }
        /// <summary>
        /// Passed to each TcpClientCls created in the accept loop.
        /// </summary>
        public string ContextGuid => Context.Guid;
    }
}
