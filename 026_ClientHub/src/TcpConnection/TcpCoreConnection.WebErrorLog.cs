/*
 * Wraps a TCP client connection so that incoming raw byte packets are raised as either
 * system-message events or data events, and outgoing payloads are written as framed packets. Start
 * opens the TCP client to the host and port of Url on its first call and subscribes to the inner
 * connection's Received and Disposed events. It then raises StateChanged from None to Connected,
 * checking the caller's token and disposal between steps. The Send methods check the own token,
 * the mapped state and the inner status before writing. Stop and Dispose share the token source,
 * the stop flag and IsDisposed, and after Dispose the Token property reports canceled.
 */
using ClientHub.Mapper;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Mapping;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using System;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub.TcpConnection
{
    /// <summary>
    /// Holds at most one inner ServiceTcpClientConnection at a time, created lazily in Start and
    /// released in Dispose.
    /// </summary>
    public class TcpCoreConnection : IConnection, IDisposable
    {
        /// <summary>
        /// Set by Stop_ so that stop work runs once, and cleared at the top of Start.
        /// </summary>
        private bool _isStoped = false;

        /// <summary>
        /// Null before the first Start and again after Dispose, so members that read it must cope
        /// with null.
        /// </summary>
        private ServiceTcpClientConnection _connection;

        /// <summary>
        /// Raised for parsed packets whose instruction lies strictly between the enum default and
        /// PackageChunk, with the payload decoded as ASCII text.
        /// </summary>
        public event Func<object, SingleConnectionSystemMessageEventArgs, Task> RecieveSystemMessages;

        /// <summary>
        /// Raised for every other packet, including packets that fail to parse, in which case Data
        /// is null.
        /// </summary>
        public event Func<object, SingleConnectionDataEventArgs, Task> Received;

        /// <summary>
        /// Receives the reason text that was passed to Stop.
        /// </summary>
        public event Func<object, string, Task> StopConnection;

        /// <summary>
        /// Raised without being awaited from both Start and Stop_.
        /// </summary>
        public event Func<object, EventArgs, Task> Reset;

        public event Action Closed;

        /// <summary>
        /// Carries old and new states; Start reports Failed to None, then None to Connected, and
        /// Stop_ reports Connected to Failed.
        /// </summary>
        public event Func<object, StateChange, Task> StateChanged;

        /// <summary>
        /// Set to false by Start and by Stop_.
        /// </summary>
        public bool IsSecure { get; private set; }

        public string ContextGuid { get; private set; }

        /// <summary>
        /// Parsed as a Uri in Start, and only its Host and Port are used to open the TCP client.
        /// </summary>
        public string Url { get; private set; }
        private ENSource _source;
        public EnConnectionType Type => EnConnectionType.TcpCore;

        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public bool IsDisposed { get; private set; }

        [System.Xml.Serialization.XmlIgnore]
        [Newtonsoft.Json.JsonIgnore]
        public ENSource Source => _source;

        /// <summary>
        /// After Dispose sets _tokenSource to null, this returns an already canceled token, so both
        /// Send overloads refuse to send.
        /// </summary>
        public CancellationToken Token => _tokenSource?.Token ?? new CancellationToken(true);

        /// <summary>
        /// Cancelled by Stop_, by the OperationCanceledException path in Start and by Dispose, and
        /// replaced by ResetToken.
        /// </summary>
        public CancellationTokenSource _tokenSource { get; private set; } = new CancellationTokenSource();

        /// <summary>
        /// Random per instance and copied into every system-message event so handlers can tell
        /// connections apart.
        /// </summary>
        public string ConnectionId { get; set; } = Guid.NewGuid().ToString();
        public string ServerUniqueId { get; set; } = Guid.NewGuid().ToString();

        /// <summary>
        /// Only stores the context, URL and source; no socket is opened until Start, and any
        /// failure is logged rather than thrown.
        /// </summary>
        public TcpCoreConnection(string contextGuid, string url, ENCompressedMode compressedMode, long miliSecondsDelayBetweenSend, ENSource source)
        {
            using (new JaegerMonitor(".ctor"))
            {
                try
                {
                    ContextGuid = contextGuid;

                    Url = url;
                    _source = source;
                }
                catch (Exception err)
                {
                    WebErrorLog.Instance.StartLog(err);
                }
            }
        }

        /// <summary>
        /// Disposes this wrapper when the inner connection reports its own disposal. It returns a
        /// completed task to fit the event signature.
        /// </summary>
        private Task _connection_Disposed(object arg1, EventArgs arg2)
        {
            try
            {
                Dispose(true);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }
            return Task.CompletedTask;
        }

        private async Task _connection_Received(object data, ReadEventArgs e)
        {
            {
                try
                {
                    // A null result means the bytes could not be parsed. Such packets still go to
                    // Received below with a null Data.
                    var bytePacketManager = BytePacketManager.ParsePacket(e.Bytes);
                    SingleConnectionDataEventArgs args = new SingleConnectionDataEventArgs
                    {
                        Data = bytePacketManager?.Data,
                    };
                    if (bytePacketManager != null)
                    {
                        // Instruction values in this open range are control messages. PackageChunk
                        // itself and any value above it are treated as ordinary data.
                        if (bytePacketManager.MessageType > default(EnServerMessageInstruction) && bytePacketManager.MessageType < EnServerMessageInstruction.PackageChunk)
                        {
                            var str = System.Text.Encoding.ASCII.GetString(bytePacketManager.Data);
                            var args1 = new SingleConnectionSystemMessageEventArgs
                            {
                                Instruction = bytePacketManager.MessageType,
                                Data = str,
                                Url = Url,
                                ConnectionId = ConnectionId,
                                cancellationToken = Token,
                            };
                            // Returning here keeps a system message from also being raised as
                            // data.
                            await Utilities.RaiseEventOnNewThread(this.RecieveSystemMessages, this, args1).ConfigureAwait(false);
                            return;
                        }
                    }
                    await Utilities.RaiseEventOnNewThread(this.Received, this, args).ConfigureAwait(false);
                }
                catch (Exception err)
                {
                    WebErrorLog.Instance.StartLog(err);
                }
            }
        }

        /// <summary>
        /// Returns Disposed first if this wrapper is disposed. Otherwise it maps the inner status
        /// through TcpConnectionStatusMapper, keyed by ContextGuid. A missing inner connection is
        /// mapped as Failed, and a mapped value of None is reported as Failed. Errors are logged
        /// and produce Disposed or Failed, so the method does not throw.
        /// </summary>
        public async Task<EnConnectionState> GetStateAsync()
        {
            try
            {
                if (IsDisposed)
                {
                    return EnConnectionState.Disposed;
                }
                // The null-coalescing fallback is what lets this be called before Start or after
                // Dispose.
                var cnn = await TcpConnectionStatusMapper.Instance.MapAsync(ContextGuid, new MapperItemContainer<ConnectionStatus>(_connection?.Status ?? ConnectionStatus.Failed)).ConfigureAwait(false);
                if (cnn.Value == EnConnectionState.None)
                {
                    return EnConnectionState.Failed;
                }
                return cnn.Value;
            }
            catch (Exception err)
            {
                WebErrorLog.Instance.StartLog(err);
                if (IsDisposed)
                {
                    return EnConnectionState.Disposed;
                }
                return EnConnectionState.Failed;
            }
        }

        /// <summary>
        /// Checks the token, the mapped state, null data and the inner status in that order, then
        /// chunks and sends the payload through SendPacket. Each check failure is returned as an
        /// Error entry rather than thrown. Exceptions that reach the general catch are retried
        /// recursively with tryCount increased.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send(byte[] data, short tryCount = 0)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            using (new JaegerMonitor("Send"))
            {
                try
                {
                    if (Token.IsCancellationRequested)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "Token has been canceled!");
                        return ret;
                    }
                    // A null data array is rejected here before any chunking is attempted.
                    if (await GetStateAsync().ConfigureAwait(false) != EnConnectionState.Connected || data == null)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "State != PacketParser.EventArgs.EnConnectionState.Connected || data == null");
                        return ret;
                    }
                    if (_connection.Status != ConnectionStatus.Connected)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, $"connecion is not connected state:{_connection.Status}");
                        return ret;
                    }

                    if (_connection.Status == ConnectionStatus.Connected)
                    {
                        return await SendPacket(data, Token).ConfigureAwait(false);
                    }
                    else
                    {
                        ret.AddReturnedValue(ReturnedState.Error, $"connection state is not connected! state:{_connection.Status}");
                    }
                }
                catch (OperationCanceledException oce)
                {
                    return ret.AddReturnedValue(oce);
                }
                catch (Exception ex)
                {

                    // An inactive-connection error is returned at once, with no retry and no log
                    // entry.
                    if (ex.Message.ToLower().Contains("The 'SendCoreAsync' method cannot be called if the connection is not active".ToLower()))
                    {
                        return new ReturnedSaveFuncInfo(ex);
                    }
                    if (Token.IsCancellationRequested)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "Token has been canceled!");
                        return ret;
                    }
                    // The delay grows linearly with the attempt number. Starting from tryCount 0,
                    // a persistent error runs 11 attempts with delays of 0, 100, up to 1000 ms, or
                    // 5500 ms in total. After that the error is logged and returned. Exceptions
                    // thrown inside SendPacket are caught there and never reach this retry.
                    await Task.Delay(100 * tryCount).ConfigureAwait(false);
                    if (tryCount < 10)
                    {
                        return await Send(data, (short)(tryCount + 1)).ConfigureAwait(false);
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
        /// <summary>
        /// Splits data into pieces so that each piece plus BytePacketManager's header fits in the
        /// inner buffer. Each piece is sent as a PackageChunk packet numbered from 1 and tagged
        /// with one shared reference Guid, so the receiver can reassemble them. For example, with a
        /// buffer of 1024 and a header of 24, a 2500-byte payload goes out as 1000, 1000 and 500
        /// bytes, parts 1 to 3 of 3.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> SendPacket(byte[] data, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {

                var chunked = Utilities.ChunkListBySpecialLenght(data, _connection.BufferSize - BytePacketManager.PacketHeaderSize);
                // A null chunk list returns an empty result, which the caller sees as success
                // although nothing was written.
                if (chunked == null)
                {
                    return ret;
                }
                // The part counter is a short, which limits how many numbered parts one payload
                // can have.
                short part = 1;
                var reference = Guid.NewGuid();
                foreach (var item in chunked)
                {
                    // Checked before every chunk, so a disconnect or cancel part way through
                    // returns an error after some chunks have already been written.
                    if (_connection == null || _connection.Status != ConnectionStatus.Connected || token.IsCancellationRequested)
                    {
                        ret.AddReturnedValue(ReturnedState.Error, "connetionError");
                        return ret;
                    }

                    var tmpData = new BytePacketManager
                    {
                        Data = item.ToArray(),
                        MessageType = EnServerMessageInstruction.PackageChunk,
                        BufferSize = _connection.BufferSize,
                        CurrentPart = part,
                        TotalPart = chunked.Count,
                        RefrenceGuid = reference,
                    };




                    byte[] prechunkedData = tmpData.GeneratePacket();
                    await _connection.SendAsync(prechunkedData, token).ConfigureAwait(false);
                    part++;
                }
            }
            catch (Exception err)
            {
                WebErrorLog.Instance.StartLog(err);
                ret.AddReturnedValue(err);
            }
            return ret;
        }


        /// <summary>
        /// Cancelling the old source first ends any work still waiting on the previous Token before
        /// the fresh token takes its place.
        /// </summary>
        public void ResetToken()
        {
            _tokenSource?.Cancel();
            _tokenSource = new CancellationTokenSource();
        }



        /// <summary>
        /// The caller's token only stops this start sequence. The wrapper's own Token, used by
        /// Send, is a separate source. Every failure path calls Stop with a reason instead of
        /// throwing, so callers learn of failure through StopConnection and StateChanged.
        /// </summary>
        public async Task Start(CancellationToken token)
        {
            using (new JaegerMonitor(nameof(Start)))
            {
                try
                {
                    // Clearing the flag here lets a later Stop run its work again after a restart.
                    _isStoped = false;
                    // The inner connection is created only on the first Start, so later calls
                    // reuse it and its handlers are subscribed only once.
                    if (_connection == null)
                    {
                        var uri = new Uri(Url);

                        // This TcpClient constructor connects synchronously. An unreachable host
                        // throws a SocketException, which lands in the last catch, stops the
                        // connection and is logged.
                        var clientSideConnection = new TcpClient(uri.Host, uri.Port);

                        _connection = new ServiceTcpClientConnection(uri.Port, clientSideConnection);

                        // Both handlers are removed again in Dispose before the inner connection
                        // is disposed.
                        _connection.Received += _connection_Received;
                        _connection.Disposed += _connection_Disposed;
                    }


                    if (token.IsCancellationRequested || IsDisposed)
                    {
                        Stop("OperationCanceledException on start");
                        return;
                    }
                    // CancellationToken.None makes sure the state-change handlers run even when
                    // the caller's token is already canceled.
                    await Utilities.RaiseEvent(this.StateChanged, this, new StateChange
                    {
                        OldState = EnConnectionState.Failed,
                        NewState = EnConnectionState.None,
                    }, CancellationToken.None).ConfigureAwait(false);

                    if (token.IsCancellationRequested || IsDisposed)
                    {
                        Stop("OperationCanceledException on start");
                        return;
                    }
                    IsSecure = false;
                    // Reset is raised without being awaited, so its handlers may still be running
                    // when Start goes on.
                    SafeTask.Run(() => Utilities.RaiseEventOnNewThread(Reset, this, new EventArgs()));
                    if (token.IsCancellationRequested || IsDisposed)
                    {
                        Stop("OperationCanceledException on start");
                        return;
                    }
                    if (_connection == null)
                    {
                        if (token.IsCancellationRequested || IsDisposed)
                        {
                            Stop("OperationCanceledException on start");
                            return;
                        }
                        Stop("connection is null");
                        return;
                    }
                    if (token.IsCancellationRequested || IsDisposed)
                    {
                        Stop("OperationCanceledException on start");
                        return;
                    }


                    try
                    {

                        if (token.IsCancellationRequested || IsDisposed)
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
                    catch (Exception ex)
                    {
                        if (_connection == null || _connection.Status == ConnectionStatus.Failed)
                        {
                            Dispose();
                            return;
                        }
                        // Task.Delay with the caller's token throws when canceled, and that
                        // exception is handled by the outer catch blocks.
                        await Task.Delay(1000, token).ConfigureAwait(false);
                        if (token.IsCancellationRequested || IsDisposed)
                        {
                            Stop("OperationCanceledException on start");
                            return;
                        }
                        try
                        {
                            if (token.IsCancellationRequested || IsDisposed)
                            {
                                Stop("OperationCanceledException on start");
                                return;
                            }
                        }
                        catch (Exception e)
                        {
                            await Task.Delay(5000, token).ConfigureAwait(false);
                            if (token.IsCancellationRequested || IsDisposed)
                            {
                                Stop("OperationCanceledException on start");
                                return;
                            }
                        }
                    }
                    if (token.IsCancellationRequested || IsDisposed)
                    {
                        Stop("OperationCanceledException on start");
                        return;
                    }
                    // Connected is reported only after all the cancellation and disposal checks
                    // above have passed.
                    await Utilities.RaiseEvent(this.StateChanged, this, new StateChange
                    {
                        NewState = EnConnectionState.Connected,
                        OldState = EnConnectionState.None,

                    }, CancellationToken.None).ConfigureAwait(false);
                }
                catch (System.IO.InvalidDataException)
                {
                    Stop("System.IO.InvalidDataException");
                }
                catch (AggregateException)
                {
                    Stop("System.AggregateException");
                }
                catch (System.Net.WebSockets.WebSocketException)
                {
                    Stop("System.Net.WebSockets.WebSocketException");
                }
                catch (Microsoft.AspNetCore.SignalR.HubException)
                {
                    Stop("Microsoft.AspNetCore.SignalR.HubException");
                }
                catch (TaskCanceledException)
                {
                    Stop("taskCanceled start");
                }
                catch (OperationCanceledException)
                {
                    // Cancelling the own source here also makes pending and later Send calls fail
                    // until ResetToken or a new source.
                    _tokenSource?.Cancel();
                    Stop("OperationCanceledException on start");
                }
                catch (System.Net.Http.HttpRequestException)
                {
                    Stop("System.Net.Http.HttpRequestException on start");
                }
                catch (TimeoutException)
                {
                    Stop("TimeoutException on start");
                }
                catch (Exception err)
                {
                    Stop("exception on start");
                    WebErrorLog.Instance.StartLog(err);
                }
            }
        }


        /// <summary>
        /// Sends the text as one packet with the given instruction. There is no chunking and no
        /// retry, and errors are recorded in the result rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> Send(EnServerMessageInstruction instruction, string data, short tryCount = 0)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Token.IsCancellationRequested)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "Token has been canceled!");
                    return ret;
                }
                if (await GetStateAsync().ConfigureAwait(false) != EnConnectionState.Connected || data == null)
                {
                    ret.AddReturnedValue(ReturnedState.Error, "State != PacketParser.EventArgs.EnConnectionState.Connected || data == null");
                    return ret;
                }
                if (_connection.Status != ConnectionStatus.Connected)
                {
                    ret.AddReturnedValue(ReturnedState.Error, $"connecion is not connected state:{_connection.Status}");
                    return ret;
                }

                if (_connection.Status == ConnectionStatus.Connected)
                {
                    // ASCII encoding turns any non-ASCII character into a question mark, so only
                    // plain ASCII text is carried unchanged.
                    byte[] dataBytes = System.Text.Encoding.ASCII.GetBytes(data);


                    var tmpData = new BytePacketManager
                    {
                        Data = dataBytes,
                        MessageType = instruction,
                        BufferSize = _connection.BufferSize,
                    };


                    // The whole string goes into one packet, unlike the byte overload, which
                    // splits its payload into chunks.
                    byte[] packetToSend = tmpData.GeneratePacket();

                    await _connection.SendAsync(packetToSend, Token).ConfigureAwait(false);

                    return ret;

                }
                else
                {
                    ret.AddReturnedValue(ReturnedState.Error, $"conection state is :{_connection.Status}");
                }
            }
            catch (OperationCanceledException oce)
            {
                return ret.AddReturnedValue(oce);
            }
            catch (InvalidOperationException sefe)
            {
                // This exception is added to the result, so the caller sees that nothing was sent.
                ret.AddReturnedValue(sefe);
                if (sefe.Message.ToLower().Contains("The 'SendCoreAsync' method cannot be called if the connection is not active".ToLower()) == false)
                {
                    WebErrorLog.Instance.StartLog(sefe);
                }
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                // Errors about a disposed object are kept in the result but left out of the error
                // log.
                if (ex.Message.ToLower().Contains("Cannot access a disposed object".ToLower()) == false)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
            return ret;
        }




        /// <summary>
        /// Runs stop work in the background and returns at once, so callers cannot await its
        /// completion.
        /// </summary>
        public void Stop(string reason)
        {
            SafeTask.Run(() => Stop_(reason));
        }
        /// <summary>
        /// Does nothing if the wrapper is disposed or already stopped. Otherwise it marks it
        /// stopped, raises StopConnection with the reason, cancels the own token, clears IsSecure,
        /// raises Reset and then reports Connected to Failed through StateChanged.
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
                    // The flag lets stop work run once per start. Start clears it, so after a
                    // later Start a second Stop runs again.
                    if (this._isStoped == true)
                    {
                        return Task.CompletedTask;
                    }
                    _isStoped = true;
                    if (this.StopConnection != null)
                    {
                        // StopConnection is raised without being awaited, so the remaining steps
                        // do not wait for its handlers.
                        SafeTask.Run(() => Utilities.RaiseEventOnNewThread(StopConnection, this, reason));
                    }
                    // Checked again because Dispose can run while the event above is being raised.
                    if (IsDisposed)
                    {
                        return Task.CompletedTask;
                    }
                    _tokenSource?.Cancel();
                    IsSecure = false;
                    SafeTask.Run(() => Utilities.RaiseEventOnNewThread(Reset, this, new EventArgs()));
                    // The StateChanged task is returned so that the background task waits for its
                    // handlers to finish.
                    return Utilities.RaiseEvent(this.StateChanged, this, new StateChange
                    {
                        NewState = EnConnectionState.Failed,
                        OldState = EnConnectionState.Connected,

                    }, CancellationToken.None);
                }
                catch (Exception err)
                {
                    WebErrorLog.Instance.StartLog(err);
                }
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Safe to call more than once; only the first call does any work.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        /// <summary>
        /// The flag is set before any cleanup, so a nested call from the inner Disposed event
        /// returns at once. Errors are logged instead of thrown.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            try
            {
                using (new JaegerMonitor("Dispose"))
                {
                    if (IsDisposed)
                    {
                        return;
                    }
                    IsDisposed = true;
                    if (_connection != null)
                    {
                        // Handlers are detached first so the inner connection's own disposal does
                        // not call back into this wrapper.
                        _connection.Received -= _connection_Received;
                        _connection.Disposed -= _connection_Disposed;
                    }
                    // The inner connection is disposed and let go here.
                    (_connection as IDisposable)?.Dispose();
                    _connection = null;
                    {
                        _tokenSource?.Cancel();
                        // With the source gone, the Token property reports canceled from now on
                        // and every Send is refused.
                        _tokenSource = null;
                    }
                }
            }
            catch (Exception err)
            {
                WebErrorLog.Instance.StartLog(err);
            }
        }
    }
}
