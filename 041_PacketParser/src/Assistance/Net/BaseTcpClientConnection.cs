/*
 * Wraps an accepted TcpClient for subclasses. InitializeAsync starts a 20-second timer and, if the
 * socket is connected, a background receive loop. The loop reads up to BufferSize bytes at a time,
 * decodes them with code page 1256 and raises Received with both the text and the trimmed bytes.
 * Each non-empty read stamps LastReceivedDate and restarts the timer. When the timer fires and a
 * subclass supplies PingCommand, silence beyond 20 s sends a ping and silence beyond 60 s raises
 * Disconnected and disposes. Dispose runs only once and is where read errors, send errors and
 * timeouts all end up: it cancels the loop, closes the socket and raises Disposed.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using Serilog;



namespace PacketParser.Assistance.Net
{
    /// <summary>
    /// Nothing is read or timed until InitializeAsync runs. A null or empty PingCommand from the
    /// subclass turns off the ping and timeout checks in the timer handler.
    /// </summary>
    public abstract class BaseTcpClientConnection : IDisposable
    {
        private CancellationTokenSource _receivedTokenSource;
        private bool _isDisposed;
        private System.Timers.Timer disconnectionTimer;
        
        protected readonly Serilog.ILogger logger;
        /// <summary>
        /// Silence longer than ConnectionTimeoutDuration triggers a ping. Silence longer than the
        /// product of the two constants, 20000 × 3 = 60000 ms, ends the connection.
        /// </summary>
        public const int ConnectionTimeoutDuration = 20000;
        public const int ConnectionTimeoutCount = 3;
        /// <summary>
        /// Starts at construction time, so a client that never sends is measured from when this
        /// object was created.
        /// </summary>
        protected DateTime LastReceivedDate = DateTime.Now;

        public abstract string PingCommand { get; }
        /// <summary>
        /// Before StartReceiving, or after Dispose nulls the source, an already cancelled token is
        /// returned.
        /// </summary>
        public CancellationToken Token => _receivedTokenSource?.Token ?? new CancellationToken(true);
        public IPAddress Ip { get; private set; }
        public int Port { get; private set; }
        public ConnectionStatus Status
        {
            get
            {
                if (Connection?.Connected ?? false)
                    return ConnectionStatus.Connected;
                return ConnectionStatus.Disconnected;
            }
        }

        public event Func<object, ReadEventArgs, Task> Received;
        public event Func<object, System.EventArgs, Task> Disposed;
        public event Func<object, DisconnectEventArgs, Task> Disconnected;


        protected TcpClient Connection { get; private set; }

        public bool IsDisposed => _isDisposed;

        /// <summary>Size of one read (and of one frame on a framed link).</summary>
        public int BufferSize { get; private set; } = 1024;

        protected BaseTcpClientConnection(int port, TcpClient connection, Serilog.ILogger logger, int bufferSize)
            : this(port, connection, logger)
        {
            BufferSize = bufferSize;
        }

        protected BaseTcpClientConnection(int port, TcpClient connection, Serilog.ILogger logger)
        {
            Connection = connection ?? throw new ArgumentNullException(nameof(connection));
            this.logger = logger;
            // The remote address is read once here and the cast assumes an IP endpoint; Port below
            // is the value passed in, not the remote port.
            Ip = ((IPEndPoint)connection.Client.RemoteEndPoint).Address;
            Port = port;
        }

        /// <summary>
        /// Raises Disconnected with a message matching the reason, then always disposes in the
        /// finally block. The event must be raised before Dispose, because Dispose clears the
        /// Disconnected handlers. An already disposed instance raises nothing.
        /// </summary>
        private void Disconnect(DisconnectionReason reason)
        {
            try
            {
                if (IsDisposed)
                    return;
                if (disconnectionTimer != null)
                    disconnectionTimer.Elapsed -= DisconnectionTimer_Elapsed;
                
                
                if (reason == DisconnectionReason.ReceiveTimeout)
                {
                    Utilities.RaiseEvent(Disconnected, this, new DisconnectEventArgs("Connection closed due receive timeout.",Ip.ToString(),Port));
                    this.logger?.Warning("Connection is being disconnected. Receive timeout has occured.");
                }
                else if (reason == DisconnectionReason.PingTimeout)
                {
                    Utilities.RaiseEvent(Disconnected, this, new DisconnectEventArgs("Connection has reached maximum timeout count.", Ip.ToString(), Port));
                    this.logger?.Warning("Connection is being disconnected. It has reached maximum timeout count.");
                }
                else
                {
                    Utilities.RaiseEvent(Disconnected, this, new DisconnectEventArgs("Connection was half closed .", Ip.ToString(), Port));
                    this.logger?.Warning("Connection is being disconnected. It has been suddenly cut off from the other side.");
                }
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                this.logger?.Error(e,"");
            }
            finally
            {
                Dispose();
            }
        }

        /// <summary>
        /// Assigning Interval on a running System.Timers.Timer restarts its countdown, so each
        /// received chunk pushes the next Elapsed 20 s out. It throws when disposed, which the
        /// receive loop catches as an exit.
        /// </summary>
        private void ResetDisconnectTimeout()
        {
            try
            {
                if (IsDisposed) throw new ObjectDisposedException("baseTcpConnectionIsDisposed!!");
                disconnectionTimer.Interval = ConnectionTimeoutDuration;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }

           
        }


        /// <summary>
        /// Example: data last arrived 45 s ago, so 45000 &gt; 20000 but not &gt; 60000, and a ping
        /// is sent; at 65 s the connection is disconnected instead. Because this is an async void
        /// handler, its errors are caught and logged here.
        /// </summary>
        private async void DisconnectionTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (IsDisposed)
                    return; 
                if (string.IsNullOrEmpty(PingCommand)) return;
                
                var date = DateTime.Now.Subtract(LastReceivedDate);
                if (date.TotalMilliseconds>ConnectionTimeoutDuration)
                {
                    if (date.TotalMilliseconds > ConnectionTimeoutDuration * ConnectionTimeoutCount)
                    {
                        this.Disconnect(DisconnectionReason.PingTimeout);
                       // Disconnect has already disposed, so this call returns at the disposed
                       // check.
                       this.Dispose();
                        return;
                    }
                     
                    this.logger?.Information("Connection timedout({@Ip}). Sending ping command.", this.Ip?.ToString());
                    await SendAsync(PingCommand);
                }
            }
            catch (Exception exception)
            {
                this.logger?.Error(exception,"");
                Log.Error(exception,"");
            }
        }

        /// <summary>
        /// Encodes with code page 1256, the same one the receive loop decodes with. The write task
        /// is returned without being awaited, so only failures thrown before the write starts reach
        /// these catch blocks. Each of those disposes the connection and rethrows.
        /// </summary>
        public Task SendAsync(string data, CancellationToken token = default)
        {
            try
            {
                if (Connection.Connected == false)
                    throw new Exception("The underlying connection is not connected");

                var encoding = CodePagesEncodingProvider.Instance.GetEncoding(1256);

                var bytes = encoding.GetBytes(data);
                var stream = Connection.GetStream();
                this.logger?.Debug("Sent data to scale({@ip}). {@data}", this.Ip?.ToString(), data);

                // A default token selects the WriteAsync overload without a token.
                return token==CancellationToken.None? stream.WriteAsync(bytes, 0, bytes.Length):stream.WriteAsync(bytes, 0, bytes.Length, token);
            }
            catch (IOException)
            {
                this.Dispose();
                throw;
            }
            catch (Exception e)
            {
                this.Dispose();
                Log.Error(e,"");
                throw;
            }
        }
        /// <summary>
        /// Same as the string overload, but writes the bytes as given and throws
        /// ObjectDisposedException first when already disposed.
        /// </summary>
        public Task SendAsync(byte[] data, CancellationToken token=default)
        {
            try
            {
                if (IsDisposed) throw new ObjectDisposedException("baseTcpConnection");
                if (Connection.Connected == false)
                    throw new Exception("The underlying connection is not connected");

                var stream = Connection.GetStream();
                this.logger?.Debug("Sent data to scale({@ip}). {@data}", this.Ip?.ToString(), data);


                return token==CancellationToken.None? stream.WriteAsync(data, 0, data.Length) : stream.WriteAsync(data, 0, data.Length,token);
            }
            catch (SocketException)
            {
                this.Dispose();
                throw;
            }
            catch (IOException)
            {
                this.Dispose();
                throw;
            }
            catch (Exception e)
            {
                this.Dispose();
                Log.Error(e,"");
                throw;
            }
        }

        /// <summary>
        /// Loops until the token is cancelled or a check breaks it. Every exception type ends the
        /// loop after Dispose, and only the unexpected ones are logged.
        /// </summary>
        private async Task ReceiveLoop(CancellationToken token)
        {
            checked
            {
                while (!token.IsCancellationRequested)
                    try
                    {
                        var bytesRead = 0;
                        byte[] readBuffer = new byte[BufferSize];
 
                        if (this.IsDisposed || token.IsCancellationRequested||Connection == null||Connection.Connected == false ) break;

                        var stream = Connection.GetStream();
                        if (this.IsDisposed || token.IsCancellationRequested || Connection == null || Connection.Connected == false) break;
                        // Each read races a 60-second delay; if the delay completes first, the
                        // loop exits without calling Dispose.
                        var timeOut = Task.Delay(60000, token);
                        var readTask = stream.ReadAsync(readBuffer, 0, readBuffer.Length, token);
                        if (await Task.WhenAny(readTask, timeOut) == timeOut) break;


                        bytesRead = await readTask;

                        
                        // A zero-byte read waits 100 ms and loops, and the Connected check at the
                        // top then decides whether to keep reading.
                        if (bytesRead == 0)
                        {
                            await Task.Delay(100);
                            continue;

                        }
                        // Keeps only the bytes actually read, for example 37 of 1024, so handlers
                        // see only received data.
                        readBuffer = readBuffer.Take(bytesRead).ToArray();

                        // Stamped before the timer reset so the Elapsed handler measures silence
                        // from this chunk.
                        LastReceivedDate = DateTime.Now;
                        if (this.IsDisposed) break;
                        
                        ResetDisconnectTimeout();
                        
                        var data = CodePagesEncodingProvider.Instance.GetEncoding(1256).GetString(readBuffer, 0, bytesRead);

                        this.logger?.Debug("Received new data({ip}). {data}", this.Ip?.ToString(), data);
                               

                            // Received is skipped when no handler is attached or cancellation has
                            // been requested.
                            if(Received!=null&&!token.IsCancellationRequested)
                        Utilities.RaiseEvent(Received, this, new ReadEventArgs { Data = data,Bytes = readBuffer },token);
                    }
                    catch (OperationCanceledException )
                    {
                        this.Dispose();
                        break;
                    }
                    catch (IOException )
                    {
                        this.Dispose();
                        break;
                    }
                    catch (ObjectDisposedException )
                    {
                        this.Dispose();
                        break;
                    }
                    catch (Exception e)
                    {
                        Log.Error(e,"");
                        this.Dispose();
                        break;
                    }
            }
        }
        /// <summary>
        /// Allows one loop per instance: a second call throws while the token source exists.
        /// </summary>
        protected void StartReceiving()
        {
            if (_receivedTokenSource != null) throw new InvalidOperationException("The connection has already been started");
            _receivedTokenSource?.Cancel();
            _receivedTokenSource = new CancellationTokenSource();
            var token = _receivedTokenSource.Token;
            Task.Run(() => ReceiveLoop(token));
        }

        /// <summary>
        /// The timer starts even if the socket is not connected, but receiving starts only when it
        /// is.
        /// </summary>
        public virtual Task InitializeAsync()
        {
            disconnectionTimer = new System.Timers.Timer(ConnectionTimeoutDuration);
            disconnectionTimer.Elapsed += DisconnectionTimer_Elapsed;
            disconnectionTimer.Start();
            if (Connection.Connected)
            {
                this.logger?.Information("Connection established. {ip}", ((IPEndPoint)Connection.Client.RemoteEndPoint).Address);
                StartReceiving();
            }

            return Task.CompletedTask;
            
        }


        /// <summary>
        /// _isDisposed is set first, so re-entrant calls from Disconnect, the timer handler and the
        /// receive loop return at once. The Received and Disconnected handlers are dropped.
        /// Disposed is invoked once and then cleared, and the Task it returns is not awaited.
        /// Exceptions are logged and swallowed.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                _receivedTokenSource?.Cancel();
                _receivedTokenSource?.Dispose();
                _receivedTokenSource = null;
                if (disconnectionTimer != null)
                    disconnectionTimer.Elapsed -= DisconnectionTimer_Elapsed;

                
                Connection?.Close();
                Connection?.Dispose();
                Connection = null;
                disconnectionTimer?.Stop();
                disconnectionTimer?.Dispose();
                disconnectionTimer = null;
                
                Received = null;
                this.Disconnected = null;
                Disposed?.Invoke(this,new System.EventArgs());
                this.Disposed = null;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
            }
        }
    }
}
