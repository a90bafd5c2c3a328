/*
 * Keeps a SignalR hub connection to EndPointUrl alive and rebuilds it whenever it closes, fails or
 * stops answering pings. The constructor starts GenerateConnectionAsync in the background, and
 * each attempt there, serialized by _generateSemaphore, drops any old connection, builds a new
 * one, lets the derived class configure it, starts it and reports Disconnected, Connecting and
 * Connected through Changed. Connection_Closed and PingPongAsync restart it by cancelling and
 * replacing the shared _generateConnectionToken. The first attempt's outcome completes
 * _connectionTask, which CheckConnectionAsync waits on, and DisposeAsync cancels the current
 * attempt and tears the connection down.
 */
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub
{
    public abstract class RetriableHubConnection : IAsyncDisposable
    {
        #region Properties

        /// <summary>
        /// Instance logger, used only for the close and reconnect messages; errors elsewhere go to
        /// the static Serilog Log.
        /// </summary>
        private readonly Serilog.ILogger logger;
        private bool _isDisposed;

        public string EndPointUrl { get; private set; }
        /// <summary>
        /// Replaced on every attempt and set to null on dispose, so its value can change between
        /// any two awaits in this class.
        /// </summary>
        public HubConnection? Connection { get; private set; }


        /// <summary>
        /// Up to 20 requests of the derived hubs can hold a slot at the same time.
        /// </summary>
        public SemaphoreSlim _connectionSemaphore = new SemaphoreSlim(20, 20);
        /// <summary>
        /// Only one connection attempt can hold the slot at a time, so attempts are serialized.
        /// </summary>
        private readonly SemaphoreSlim _generateSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Source of the latest attempt; a new attempt cancels it, which through the linked token
        /// stops the older attempt's StartAsync and its ping loop.
        /// </summary>
        public CancellationTokenSource? _connectionToken;
        /// <summary>
        /// Passed as internalToken to the running generation; every restart path cancels it before
        /// creating a new one, so older generations and their retry chains stop.
        /// </summary>
        public CancellationTokenSource? _generateConnectionToken;
        /// <summary>
        /// Completed once, by the first attempt that succeeds or fails; it is never replaced, so
        /// later attempts cannot change what CheckConnectionAsync reads from it.
        /// </summary>
        TaskCompletionSource<ReturnedSaveFuncInfo> _connectionTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();


        /// <summary>
        /// Awaited after Connection is built and before StartAsync, so the derived class can set up
        /// the new Connection; if it throws, the attempt takes the failure path.
        /// </summary>
        public abstract Task InitializeConnectionAsync();

        public event Func<object, EventArgs, Task>? OnDisposed;
        public event Func<object, ConnectionEventArgs<HubConnectionState>, Task>? Changed;

        public bool IsDisposed
        {
            get
            {
                return this._isDisposed;
            }
        }


        #endregion Properties

        #region Constructor

        /// <summary>
        /// Ctor
        /// </summary>
        public RetriableHubConnection(string endPointUrl, Serilog.ILogger logger)
        {
            using (new PacketParser.Entities.JaegerMonitor())
            {
                try
                {
                    this.EndPointUrl = endPointUrl;
                    this.logger = logger!;
                    _generateConnectionToken?.Cancel();
                    _generateConnectionToken = new CancellationTokenSource();
                    var generateConnectionToken = _generateConnectionToken.Token;
                    // Not awaited: the constructor returns before any connection exists, and
                    // callers use CheckConnectionAsync to wait for the first outcome.
                    _ = Task.Run(() => GenerateConnectionAsync(generateConnectionToken));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                }
            }
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// internalToken belongs to one generation; on failure the method waits five minutes and
        /// calls itself with the same token, so cancelling that token ends the retry chain. A
        /// cancelled attempt only releases the semaphore: it neither retries nor completes
        /// _connectionTask.
        /// </summary>
        private async Task GenerateConnectionAsync(CancellationToken internalToken)
        {
            bool semaphoreHasBeenTaken = false;
            CancellationTokenSource? attemptSource = null;
            try
            {
                if (IsDisposed || internalToken.IsCancellationRequested) return;
                _connectionToken?.Cancel();
                // attemptSource keeps this attempt's own source, so the catch blocks cancel this
                // attempt even after a newer one has replaced _connectionToken.
                attemptSource = _connectionToken = new CancellationTokenSource();
                var token = CancellationTokenSource.CreateLinkedTokenSource(_connectionToken.Token, internalToken).Token;
                // Attempts queue here, and the checks are repeated after the wait because a newer
                // attempt may have cancelled this one in the meantime.
                await _generateSemaphore.WaitAsync();
                semaphoreHasBeenTaken = true;
                if (IsDisposed || token.IsCancellationRequested) return;

                PacketParser.Utilities.RaiseEvent(Changed, this, new ConnectionEventArgs<HubConnectionState>() { ConnectionData = new List<HubConnectionState>() { HubConnectionState.Disconnected } });

                if (IsDisposed || token.IsCancellationRequested) return;

                if (Connection != null)
                {
                    // Unhooked before disposal so the old connection closing does not run
                    // Connection_Closed and start a second reconnect; disposal gets at most 30
                    // seconds, then the reference is dropped anyway.
                    Connection.Closed -= Connection_Closed;
                    var delayTask = Task.Delay(30000);
                    var disposeTask = Task.Run(async () =>
                    {
                        if (Connection != null) await Connection.DisposeAsync();
                    });
                    await Task.WhenAny(delayTask, disposeTask);
                    Connection = null;
                }
                // One 30-second delay means SignalR retries on its own once; if that fails, Closed
                // fires and Connection_Closed takes over.
                Connection = new HubConnectionBuilder()
                        .WithUrl(EndPointUrl)
                        .AddNewtonsoftJsonProtocol()
                        .WithAutomaticReconnect(new[] { TimeSpan.FromSeconds(30) })
                        .Build();


                Connection.KeepAliveInterval = TimeSpan.FromSeconds(60);
                Connection.ServerTimeout = TimeSpan.FromSeconds(60);



                await InitializeConnectionAsync();


                // Closed is hooked only after InitializeConnectionAsync succeeds; the ping loop
                // starts before StartAsync and sleeps 30 seconds first.
                Connection.Closed += Connection_Closed;
                _ = Task.Run(() => PingPongAsync(token));

                PacketParser.Utilities.RaiseEvent(Changed, this, new ConnectionEventArgs<HubConnectionState>() { ConnectionData = new List<HubConnectionState>() { HubConnectionState.Connecting } });
                await Connection!.StartAsync(token);

                _connectionTask.TrySetResult(new ReturnedSaveFuncInfo());

                PacketParser.Utilities.RaiseEvent(Changed, this, new ConnectionEventArgs<HubConnectionState>() { ConnectionData = new List<HubConnectionState>() { HubConnectionState.Connected } });
            }
            catch (OperationCanceledException)
            {

            }
            catch (WebException ex)
            {
                PacketParser.Utilities.RaiseEvent(Changed, this, new ConnectionEventArgs<HubConnectionState>() { ConnectionData = new List<HubConnectionState>() { HubConnectionState.Disconnected } });
                Log.Warning(ex, "EndPointUrl: " + EndPointUrl);
                // Cancelling this attempt's source also stops the ping loop started for it.
                if (!IsDisposed) attemptSource?.Cancel();
                // The semaphore is still held during this five-minute wait, and the retry below is
                // not awaited, so it queues on _generateSemaphore until the finally releases it. A
                // CheckConnectionAsync waiting on a failed first attempt has already timed out
                // after 10 seconds before the result is set.
                await Task.Delay(300000);
                _ = GenerateConnectionAsync(internalToken);
                _connectionTask.TrySetResult(new ReturnedSaveFuncInfo(ex));
            }
            catch (Exception ex)
            {
                // Same recovery as for WebException; only the log level differs.
                PacketParser.Utilities.RaiseEvent(Changed, this, new ConnectionEventArgs<HubConnectionState>() { ConnectionData = new List<HubConnectionState>() { HubConnectionState.Disconnected } });
                Log.Error(ex, "EndPointUrl: " + EndPointUrl);
                if (!IsDisposed) attemptSource?.Cancel();
                await Task.Delay(300000);
                _ = GenerateConnectionAsync(internalToken);
                _connectionTask.TrySetResult(new ReturnedSaveFuncInfo(ex));
            }
            finally
            {
                if (semaphoreHasBeenTaken) _generateSemaphore.Release();
            }
        }

        /// <summary>
        /// Disposes the closed connection, waits a random whole number of seconds from 0 to 4
        /// (Next(0, 5) times 1000 ms), then starts a new generation after cancelling the current
        /// one.
        /// </summary>
        async Task Connection_Closed(Exception arg)
        {
            try
            {
                // DisposeAsync calls this with _isDisposed already set, so that call returns here
                // without reconnecting.
                if (IsDisposed) return;
                if (Connection != null)
                {
                    Connection.Closed -= Connection_Closed;
                    await Connection.DisposeAsync();
                }
                PacketParser.Utilities.RaiseEvent(Changed, this, new ConnectionEventArgs<HubConnectionState>() { ConnectionData = new List<HubConnectionState>() { HubConnectionState.Disconnected } });
                logger?.Warning("Scale connection closed from {address} scale hub", EndPointUrl);
                await Task.Delay(new Random().Next(0, 5) * 1000);
                logger?.Information("Reconnecting to {address} scale hub", EndPointUrl);

                _generateConnectionToken?.Cancel();
                _generateConnectionToken = new CancellationTokenSource();
                var token = _generateConnectionToken.Token;
                _ = Task.Run(() => GenerateConnectionAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "EndPointUrl: " + EndPointUrl);
            }
        }

        /// <summary>
        /// Watches one attempt's connection. Each pass does one of three things: if the state is
        /// Disconnected, it restarts after a 5-second wait; if the state is neither Connected nor
        /// Disconnected, it waits another 10 seconds and restarts if still not Connected, so a
        /// stuck Connecting is replaced after about 15 seconds; if Connected, it calls the server's
        /// PingPong method and restarts on false.
        /// </summary>
        async Task PingPongAsync(CancellationToken token)
        {

            await Task.Delay(30000);
            while (!token.IsCancellationRequested && !IsDisposed)
            {
                try
                {
                    try
                    {
                        if (Connection.State != HubConnectionState.Connected)
                        {
                            await Task.Delay(5000);
                        }
                        if (IsDisposed || token.IsCancellationRequested) return;
                        if (Connection.State == HubConnectionState.Disconnected)
                        {
                            _generateConnectionToken?.Cancel();
                            _generateConnectionToken = new CancellationTokenSource();
                            var generateConnectionToken = _generateConnectionToken.Token;
                            _ = Task.Run(() => GenerateConnectionAsync(generateConnectionToken));
                            return;
                        }
                        if (Connection.State != HubConnectionState.Connected)
                        {
                            await Task.Delay(10000);
                        }
                        if (Connection.State != HubConnectionState.Connected)
                        {
                            _generateConnectionToken?.Cancel();
                            _generateConnectionToken = new CancellationTokenSource();
                            var generateConnectionToken = _generateConnectionToken.Token;
                            _ = Task.Run(() => GenerateConnectionAsync(generateConnectionToken));
                            return;
                        }
                        if (IsDisposed || token.IsCancellationRequested) return;
                        if (!await Connection.InvokeAsync<bool>("PingPong", "ping"))
                        {
                            if (IsDisposed || token.IsCancellationRequested) return;
                            _generateConnectionToken?.Cancel();
                            _generateConnectionToken = new CancellationTokenSource();
                            var generateConnectionToken = _generateConnectionToken.Token;
                            _ = Task.Run(() => GenerateConnectionAsync(generateConnectionToken));
                            return;
                        }
                        // continue still runs the finally, so a healthy connection is pinged about
                        // every 5 seconds plus the call time.
                        continue;
                    }
                    catch (OperationCanceledException)
                    {
                        // A cancelled call does not restart; the while condition then ends the
                        // loop if this attempt's token was cancelled.
                        continue;
                    }
                    catch (SocketException)
                    {

                        {
                            if (IsDisposed || token.IsCancellationRequested) return;
                            _generateConnectionToken?.Cancel();
                            _generateConnectionToken = new CancellationTokenSource();
                            var generateConnectionToken = _generateConnectionToken.Token;
                            _ = Task.Run(() => GenerateConnectionAsync(generateConnectionToken));
                        }

                    }
                    catch (Exception ex)
                    {

                        {
                            if (token.IsCancellationRequested || IsDisposed) return;
                            // Messages containing any of the three expected disconnect texts,
                            // compared case-insensitively, are not logged, but the connection is
                            // still restarted.
                            if (!ex.Message.ToLower().Contains("method cannot be called if the connection is not active".ToLower()) &&
                                !ex.Message.ToLower().Contains("The server closed the connection with the following error: Connection closed with an error.".ToLower()) &&
                                !ex.Message.ToLower().Contains("Server timeout".ToLower()))
                            {
                                Log.Error(ex, "EndPointUrl: " + EndPointUrl);
                            }
                            _generateConnectionToken?.Cancel();
                            _generateConnectionToken = new CancellationTokenSource();
                            var generateConnectionToken = _generateConnectionToken.Token;
                            _ = Task.Run(() => GenerateConnectionAsync(generateConnectionToken));
                        }
                    }
                    // Reached after a socket or other exception; the loop ends here because a new
                    // generation with its own ping loop has been started.
                    return;
                }
                finally
                {
                    await Task.Delay(5000);
                }
            }
        }


        /// <summary>
        /// Runs once, guarded by _isDisposed. If StopAsync or DisposeAsync throws, the error is
        /// logged and OnDisposed is not raised.
        /// </summary>
        public virtual async ValueTask DisposeAsync()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }
                _isDisposed = true;
                // Cancelling the current attempt's source stops its StartAsync and its ping loop.
                _connectionToken?.Cancel();
                _connectionToken?.Dispose();
                _connectionToken = null;

                // Nulled here, so derived hubs must not use _connectionSemaphore after disposal.
                _connectionSemaphore?.Dispose();
                _connectionSemaphore = null;

                await Connection_Closed(null);

                if (Connection != null)
                {
                    // Unhooked before StopAsync so the stop does not re-enter Connection_Closed.
                    Connection.Closed -= Connection_Closed;
                    await Connection.StopAsync();
                    await Connection.DisposeAsync();
                }
                Connection = null;

                if (OnDisposed != null)
                    Utilities.RaiseEvent(OnDisposed, this, new EventArgs());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// Waits at most 10 seconds for the first attempt's outcome; a timeout returns a
        /// cancelled-token error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckConnectionAsync()
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                var delayTask = Task.Delay(10000);
                var task = _connectionTask.Task;
                if (await Task.WhenAny(task, delayTask) == delayTask)
                {
                    return res.AddErrorTokenIsCancelled();
                }
                // An error from the first attempt is copied into the result.
                if ((await task).HasError)
                {
                    return await res.AddReturnedValueAsync(await task);
                }
                // After the first outcome the live state decides. Only Disconnected counts as an
                // error, so Connecting or Reconnecting pass.
                if (Connection.State == HubConnectionState.Disconnected)
                    res.AddError("Connection is Disconnected !!");
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
    }

    #endregion Methods

}
