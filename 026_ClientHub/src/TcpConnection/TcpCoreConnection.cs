/*
 * Implements IConnection as a client TCP link to one server, the host and port taken from Url.
 * Start opens a TcpClient, wraps it in ServiceTcpClientConnection, subscribes to its Received and
 * Disposed events, and then raises StateChanged from OnStart to Connected. The byte Send splits a
 * payload into numbered ServerMessage packets that share one reference Guid. The string Send
 * writes one ASCII packet carrying the given instruction. The token source is shared by sending,
 * Stop_ and Dispose, and once it is cancelled both Send overloads refuse work until ResetToken
 * replaces it.
 */
using ClientHub.Mapper;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using Serilog;
using System;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace ClientHub.TcpConnection
{
    /// <summary>
    /// Client TCP connection to one message server at Url. Outgoing byte data is split into
    /// numbered packets. Incoming packets are parsed and passed either to RecieveSystemMessages or
    /// to Received. Stopping runs its work once per start, disposal once per instance.
    /// </summary>
    public class TcpCoreConnection : IConnection
    {
        /// <summary>
        /// Set by the first Stop_ after a Start and cleared by Start, so later Stop calls raise no
        /// events again until the next Start.
        /// </summary>
        private bool _isStoped = false;
        public event Func<object, SingleConnectionSystemMessageEventArgs, Task> RecieveSystemMessages;
        public event Func<object, SingleConnectionDataEventArgs, Task> Received;
        public event Func<object, string, Task> StopConnection;
        public event Func<object, EventArgs, Task> Reset;
        public event Action Closed;
        public event Func<object, StateChange, Task> StateChanged;
        /// <summary>
        /// Cancelled by Stop_, ResetToken and the OperationCanceledException path of Start, and set
        /// to null by Dispose. Both Send overloads treat a null source as cancelled through "??
        /// true". Start never replaces it, so after a Stop every Send fails until ResetToken is
        /// called.
        /// </summary>
        public CancellationTokenSource token { get; private set; } = new CancellationTokenSource();
        /// <summary>
        /// Defaults to a fresh Guid per instance and is copied into every system-message event this
        /// object raises.
        /// </summary>
        public string ConnectionId { get; set; } = Guid.NewGuid().ToString();
        public string ServerUniqueId { get; set; } = Guid.NewGuid().ToString();
        public bool IsSecure { get; private set; }
        public string ContextGuid { get; private set; }
        [XmlIgnore]
        [JsonIgnore]
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Must parse as an absolute Uri with a host and a port, because Start builds the TcpClient
        /// from uri.Host and uri.Port.
        /// </summary>
        public string Url { get; private set; }// for TCP connection
        [XmlIgnore]
        [JsonIgnore]
        public ENSource Source => _source;

        /// <summary>
        /// Created in Start only while null, so a repeated Start reuses the open link. Dispose is
        /// the only place that sets it back to null.
        /// </summary>
        private ServiceTcpClientConnection _connection;
        private ENSource _source;
        public EnConnectionType Type { get { return EnConnectionType.DedicatedTcpConnection; } }
        /// <summary>
        /// Only contextGuid, url and source are stored here; no socket is opened until Start.
        /// </summary>
        public TcpCoreConnection(string contextGuid, string url, ENCompressedMode compressedMode, long miliSecondsDelayBetweenSend, ENSource source)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    ContextGuid = contextGuid;
                    this.Url = url;
                    _source = source;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Raised when the underlying link disposes itself. This tears down the whole object, and
        /// the IsDisposed guard in Dispose(bool) makes the call harmless when the dispose began
        /// here.
        /// </summary>
        private Task _connection_Disposed(object arg1, EventArgs arg2)
        {
            try
            {
                Dispose(true);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return Task.CompletedTask;

        }

        /// <summary>
        /// Parses each block of bytes the link reads and routes it by MessageType: system
        /// instructions go to RecieveSystemMessages as ASCII text, and everything else goes to
        /// Received as raw bytes. Both events are raised through Utilities.RaiseEventOnNewThread,
        /// and any exception is logged instead of reaching the link.
        /// </summary>
        private async Task _connection_Received(object data, ReadEventArgs e)
        {
            try
            {
                var res = BytePacketManager.ParsePacket(e.Bytes);
                // Built before the null check so that an unparsable block still reaches Received,
                // with Data set to null.
                var newEvent = new SingleConnectionDataEventArgs { Data = res?.Data };
                if (res != null)
                {
                    switch (res.MessageType)
                    {
                        case EnServerMessageInstruction.Url:
                        case EnServerMessageInstruction.Guid:
                        case EnServerMessageInstruction.GeneralWarn:
                        case EnServerMessageInstruction.SuccessfullyConnected:
                        case EnServerMessageInstruction.InvalidMessageFormat:
                        // The guard sends every instruction whose value lies strictly between 0
                        // and ServerMessage here, even when it is not listed above. Values of 0 or
                        // below, and ServerMessage or higher, fall through to the default branch.
                        case EnServerMessageInstruction _ when res.MessageType > 0 && res.MessageType < EnServerMessageInstruction.ServerMessage:
                            {
                                // Decoded as ASCII, the same encoding the string Send overload
                                // uses to write instruction messages.
                                string msg = Encoding.ASCII.GetString(res.Data);
                                SingleConnectionSystemMessageEventArgs singleConnectionSystemMessageEventArgs = new SingleConnectionSystemMessageEventArgs
                                {
                                    Instruction = res.MessageType,
                                    Data = msg,
                                    Url = Url,
                                    ConnectionId= ConnectionId,
                                    cancellationToken = token.Token,
                                };
                                await Utilities.RaiseEventOnNewThread(RecieveSystemMessages, this, singleConnectionSystemMessageEventArgs);
                                break;
                            }
                        // ServerMessage packets take this branch, including the chunks produced by
                        // SendPacket.
                        default:
                            {
                                await Utilities.RaiseEventOnNewThread(Received, this, newEvent);
                                break;
                            }
                    }
                }
                else
                {
                    await Utilities.RaiseEventOnNewThread(Received, this, newEvent);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Maps the link's ConnectionStatus through TcpConnectionStatusMapper for this ContextGuid,
        /// counting a missing link as Disconnected. OnStart is reported as Connecting. If the
        /// mapping throws, the result is Connecting, or Disposed once the object is disposed.
        /// </summary>
        public async Task<EnConnectionState> GetStateAsync()
        {
            try
            {
                if (IsDisposed)
                {
                    return EnConnectionState.Disposed;
                }
                MapperItemContainer<EnConnectionState> connectionState = await TcpConnectionStatusMapper.Instance.MapAsync(ContextGuid, new MapperItemContainer<ConnectionStatus>(_connection?.Status ?? ConnectionStatus.Disconnected));
                if (connectionState.Value == EnConnectionState.OnStart)
                {
                    return EnConnectionState.Connecting;
                }
                else
                {
                    return connectionState.Value;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                if (IsDisposed)
                {
                    return EnConnectionState.Disposed;
                }
                return EnConnectionState.Connecting;
            }
        }

        /// <summary>
        /// Validates the token, the mapped state, data and the raw link status in that order, then
        /// hands the payload to SendPacket. Errors from the chunk loop are caught inside SendPacket
        /// and come back as a result, so retries here cover only exceptions raised by these checks.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send(Byte[] data, short tryCount = 0)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (new JaegerMonitor())
            {
                try
                {
                    // A null token source counts as cancelled, which is the case after Dispose.
                    if (token?.IsCancellationRequested ?? true)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "Token has been canceled!");
                        return ret;
                    }
                    if (await GetStateAsync() != EnConnectionState.Connected || data == null)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "State != PacketParser.EventArgs.EnConnectionState.Connected || data == null");
                        return ret;
                    }
                    if (_connection.Status != ConnectionStatus.Connected)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, string.Format("connecion is not connected state:{0}", _connection.Status));
                        return ret;
                    }
                    if (_connection.Status == ConnectionStatus.Connected)
                    {
                        return await SendPacket(data, token.Token);
                    }
                    else
                    {
                        ret.AddReturnedValue(ReturnedState.Error, string.Format("connection state is not connected! state:{0}", _connection.Status));
                        return ret;
                    }
                }
                catch (OperationCanceledException ex)
                {
                    return ret.AddReturnedValue(ex);
                }
                catch (Exception ex)
                {
                    // An inactive-connection error is returned at once, without a retry.
                    if (ex.Message.ToLower().Contains("The 'SendCoreAsync' method cannot be called if the connection is not active".ToLower()))
                    {
                        return new ReturnedSaveFuncInfo(ex);
                    }
                    if (token?.IsCancellationRequested ?? true)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "Token has been canceled!");
                        return ret;
                    }
                    // The wait grows with tryCount. The first failure waits 0 ms and retries with
                    // 1, and the next failures wait 100, 200 ms and so on up to 1000 ms. That
                    // makes 11 attempts and 5.5 s of waiting before the error is logged and
                    // returned.
                    await Task.Delay(100 * tryCount);
                    if (tryCount < 10)
                    {
                        return await Send(data, ++tryCount);
                    }
                    else
                    {
                        Log.Error(ex, "");
                        ret.AddReturnedValue(ex);
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Sends the payload as ordered chunks of at most BufferSize minus PacketHeaderSize bytes
        /// each. Each chunk becomes a packet with CurrentPart counting from 1, TotalPart set to the
        /// chunk count, and one shared RefrenceGuid.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendPacket(byte[] data, CancellationToken cancellationToken)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // For example, if BufferSize were 1024 and the header 24 bytes, a 2500-byte
                // payload would go out as chunks of 1000, 1000 and 500 bytes, numbered parts 1 to
                // 3 of 3.
                var chunked = data.ChunkListBySpecialLenght((decimal)(_connection.BufferSize - BytePacketManager.PacketHeaderSize));
                // A null chunk list returns an empty result with no error recorded.
                if (chunked == null)
                {
                    return ret;
                }
                short part = 1;
                var guid = Guid.NewGuid();
                foreach (var chunk in chunked)
                {
                    // Checked before each chunk, so a stop or cancellation partway through leaves
                    // the earlier parts sent and reports "connetionError".
                    if (_connection == null || _connection.Status != ConnectionStatus.Connected || cancellationToken.IsCancellationRequested)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "connetionError");
                        return ret;
                    }
                    var pac = new BytePacketManager
                    {
                        Data = chunk.ToArray(),
                        MessageType = EnServerMessageInstruction.ServerMessage,
                        BufferSize = _connection.BufferSize,
                        CurrentPart = part,
                        TotalPart = chunked.Count,
                        RefrenceGuid = guid
                    }.GeneratePacket();

                    // Each send is awaited before the next part is built, which keeps the parts in
                    // order on the wire.
                    await _connection.SendAsync(pac, cancellationToken);
                    part++;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Cancels the current source first, so holders of its Token see the cancellation, and then
        /// installs a fresh one. This is what lets Send work again after Stop, Dispose or a
        /// cancelled Start.
        /// </summary>
        public void ResetToken()
        {
            token?.Cancel();
            token = new CancellationTokenSource();
        }

        /// <summary>
        /// Opens the link if needed and announces OnStart, then Connected. Each cancellation or
        /// disposal check on the way stops the connection and returns without raising Connected.
        /// </summary>
        public async Task Start(CancellationToken cancellationToken)
        {
            using (new JaegerMonitor())
            {
                try
                {
                    // Cleared first so that a Stop raised by this attempt, or by any later
                    // failure, does its full work.
                    _isStoped = false;
                    // The server speaks first, with its public key, as soon as the link opens: Reset's
                    // listeners (a new key negotiation) have run before the link hands on what it reads.
                    await Utilities.RaiseEvent(Reset, this, new EventArgs());
                    if (_connection == null)
                    {
                        var uri = new Uri(Url);
                        // This TcpClient constructor connects at once. A refused connection or an
                        // unknown host throws a SocketException, which reaches the final catch as
                        // "exception on start".
                        TcpClient client = new TcpClient(uri.Host, uri.Port);
                        _connection = new ServiceTcpClientConnection(uri.Port, client);
                        _connection.Received += _connection_Received;
                        _connection.Disposed += _connection_Disposed;
                    }
                    #region On Start


                    if (cancellationToken.IsCancellationRequested || IsDisposed)
                    {
                        Stop("OperationCanceledException on start");
                        return;
                    }
                    await Utilities.RaiseEvent(StateChanged, this, new StateChange { OldState = EnConnectionState.Connecting, NewState = EnConnectionState.OnStart });
                    if (cancellationToken.IsCancellationRequested || IsDisposed)
                    {
                        Stop("OperationCanceledException on start");
                        return;
                    }
                    // Reset to false on each start. Stop_ also clears it, and nothing in this
                    // class sets it to true.
                    IsSecure = false;
                    if (cancellationToken.IsCancellationRequested || IsDisposed)
                    {
                        Stop("OperationCanceledException on start");
                        return;
                    }
                    if (_connection == null)
                    {
                        if (cancellationToken.IsCancellationRequested || IsDisposed)
                        {
                            Stop("OperationCanceledException on start");
                            return;
                        }
                        Stop("connection is null");
                        return;
                    }
                    if (cancellationToken.IsCancellationRequested || IsDisposed)
                    {
                        Stop("OperationCanceledException on start");
                        return;
                    }

                    try
                    {
                        if (cancellationToken.IsCancellationRequested || IsDisposed)
                        {
                            Stop("OperationCanceledException on start");
                            return;
                        }
                        if (_connection == null)
                        {
                            Dispose();
                            return;
                        }
                    }
                    catch
                    {
                        if (_connection == null || _connection.Status == ConnectionStatus.Disconnected)
                        {
                            Dispose();
                            return;
                        }
                        // Delay honours the start token, so cancellation here throws
                        // TaskCanceledException, which the TaskCanceledException handler below
                        // catches.
                        await Task.Delay(1000, cancellationToken);
                        if (cancellationToken.IsCancellationRequested || IsDisposed)
                        {
                            Stop("OperationCanceledException on start");
                            return;
                        }

                        try
                        {
                            if (cancellationToken.IsCancellationRequested || IsDisposed)
                            {
                                Stop("OperationCanceledException on start");
                                return;
                            }
                        }
                        catch
                        {
                            await Task.Delay(5000, cancellationToken);
                            if (cancellationToken.IsCancellationRequested || IsDisposed)
                            {
                                Stop("OperationCanceledException on start");
                                return;
                            }
                        }

                    }
                    if (cancellationToken.IsCancellationRequested || IsDisposed)
                    {
                        Stop("OperationCanceledException on start");
                        return;
                    }
                    // Reached only when no check above stopped the start. Listeners see OnStart,
                    // then Connected.
                    await Utilities.RaiseEvent(StateChanged, this, new StateChange { NewState = EnConnectionState.Connected, OldState = EnConnectionState.OnStart });
                    #endregion
                }
                catch (InvalidDataException)
                {
                    // Every handler except the OperationCanceledException one leaves the token
                    // source as it is. Stop_ cancels it anyway, unless Stop already ran since this
                    // Start.
                    Stop("System.IO.InvalidDataException");
                }
                catch (AggregateException)
                {
                    Stop("System.AggregateException");
                }
                catch (WebSocketException)
                {
                    Stop("System.Net.WebSockets.WebSocketException");
                }
                catch (Microsoft.AspNetCore.SignalR.HubException)
                {
                    Stop("Microsoft.AspNetCore.SignalR.HubException");
                }
                catch (TaskCanceledException)
                {
                    // TaskCanceledException derives from OperationCanceledException, so catching
                    // it here first means a cancelled delay stops without the extra
                    // token?.Cancel() below.
                    Stop("taskCanceled start");
                }
                catch (OperationCanceledException)
                {
                    // Cancels the send token right away, instead of waiting for the background
                    // Stop_ to do it.
                    token?.Cancel();
                    Stop("OperationCanceledException on start");
                    return;
                }
                catch (HttpRequestException)
                {
                    Stop("System.Net.Http.HttpRequestException on start");
                }
                catch (TimeoutException)
                {
                    Stop("TimeoutException on start");
                }
                catch (Exception ex)
                {
                    Stop("exception on start");
                    Log.Error(ex, "");
                }
            }
        }

        /// <summary>
        /// Sends the instruction and text as one ASCII packet, with no chunking, part numbers or
        /// reference Guid, and with no retry. Characters outside ASCII are encoded as '?'.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send(EnServerMessageInstruction instruction, string data, short tryCount = 0)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (token?.IsCancellationRequested ?? true)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "Token has been canceled!");
                    return ret;
                }
                if (await GetStateAsync() != EnConnectionState.Connected || data == null)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "State != PacketParser.EventArgs.EnConnectionState.Connected || data == null");
                    return ret;
                }
                if (_connection.Status != ConnectionStatus.Connected)
                {
                    ret.AddReturnedValue(ReturnedState.Error, string.Format("connecion is not connected state:{0}", _connection.Status));
                    return ret;
                }
                if (_connection.Status == ConnectionStatus.Connected)
                {
                    var buffer = Encoding.ASCII.GetBytes(data);
                    var pac = new BytePacketManager { Data = buffer, MessageType = instruction, BufferSize = _connection.BufferSize }.GeneratePacket();
                    await _connection.SendAsync(pac, token.Token);
                }
                else
                {
                    ret.AddReturnedValue(ReturnedState.Error, string.Format("conection state is :{0}", _connection.Status));
                }
            }
            catch (OperationCanceledException ex)
            {
                return ret.AddReturnedValue(ex);
            }
            catch (InvalidOperationException ex)
            {
                // Inactive-connection errors are not logged. They are still recorded in the
                // result.
                ret.AddReturnedValue(ex);
                // Other InvalidOperationExceptions are both recorded and logged.
                if (!ex.Message.ToLower().Contains("The 'SendCoreAsync' method cannot be called if the connection is not active".ToLower()))
                {
                    Log.Error(ex, "");
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                // Errors from a disposed link are recorded in the result but not logged.
                if (!ex.Message.ToLower().Contains("Cannot access a disposed object".ToLower()))
                {
                    Log.Error(ex, "");
                }
            }
            return ret;
        }

        /// <summary>
        /// Queues Stop_ on the thread pool and returns at once, so callers cannot await the stop or
        /// the events it raises.
        /// </summary>
        public void Stop(string reason)
        {
            _ = Task.Run(() => { return Stop_(reason); });
        }
        /// <summary>
        /// Runs at most once per Start, and never after Dispose. It raises StopConnection with the
        /// reason, cancels the send token, clears IsSecure, raises Reset, and finally raises
        /// StateChanged from Connected to Connecting.
        /// </summary>
        private Task Stop_(string reason)
        {
            using (new JaegerMonitor("Stop_" + reason))
            {
                try
                {
                    if (IsDisposed)
                    {
                        return Task.CompletedTask;
                    }
                    // Only the first Stop after a Start does the work. Start clears the flag.
                    if (_isStoped)
                    {
                        return Task.CompletedTask;
                    }
                    _isStoped = true;
                    if (StopConnection != null)
                    {
                        // StopConnection is raised on another task and not awaited, so its
                        // listeners may still run after this method returns.
                        _ = Task.Run(() => { return Utilities.RaiseEventOnNewThread(StopConnection, this, reason); });
                    }
                    if (IsDisposed)
                    {
                        return Task.CompletedTask;
                    }
                    // Cancelling here makes every later Send fail until ResetToken is called.
                    token?.Cancel();
                    IsSecure = false;
                    _ = Task.Run(() => { return Utilities.RaiseEventOnNewThread(Reset, this, new EventArgs()); });
                    // Stop discards the returned task, so exceptions from StateChanged listeners
                    // are not observed by the caller.
                    return Utilities.RaiseEvent(StateChanged, this, new StateChange { NewState = EnConnectionState.Connecting, OldState = EnConnectionState.Connected });
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
                return Task.CompletedTask;
            }
        }
        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// Tears down only on the first call. It unhooks the link's events, disposes the link, and
        /// cancels and drops the token source.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            try
            {
                using (new JaegerMonitor())
                {
                    if (IsDisposed)
                    {
                        return;
                    }
                    // Set before the link is disposed, so a Disposed callback from the link
                    // re-entering through _connection_Disposed returns at the guard above.
                    IsDisposed = true;
                    if (_connection != null)
                    {
                        // Unhooked before disposing so the link cannot raise Received or Disposed
                        // into this object while it is being torn down.
                        _connection.Received -= _connection_Received;
                        _connection.Disposed -= _connection_Disposed;
                        _connection.Dispose();
                    }
                    _connection = null;
                    token?.Cancel();
                    // A null source makes both Send overloads report "Token has been canceled!"
                    // from now on.
                    token = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

    }
}
