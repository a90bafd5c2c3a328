/*
 * Keeps one SignalR hub connection to EndPointUrl alive and reports its state through
 * task-returning events. The constructor starts a background loop that calls
 * GenerateConnectionAsync every 30 to 40 seconds until disposal. Connection_Closed, PingPongAsync,
 * HandleExceptionAsync and OnSystemMessage also call it when the link drops or a ping fails.
 * SendSystemMessagesAsync sends instructions and, for pings, learns whether the server answers
 * SystemMessagesAsync or only the older PingPong method, caching that in _isOldServerVerion.
 * CheckConnectionAsync lets callers wait up to 10 seconds for _connectionTask before checking the
 * state, and DisposeAsync sets the flag that ends both loops and tears the connection down.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;


namespace ClientHub
{
    public abstract partial class RetriableHubConnection : IAsyncDisposable
    {
        #region Properties
        /// <summary>
        /// Set once in the constructor and included in log and error messages to identify the
        /// endpoint.
        /// </summary>
        public string EndPointUrl { get; private set; }
        public abstract ServiceInfo ServiceInformation { get; }
        public abstract Task InitializeConnectionAsync();
        /// <summary>
        /// Other code can dispose or null this while a method is suspended, so code here re-reads
        /// it after awaits, as CheckConnectionAsync does after its random delay.
        /// </summary>
        public HubConnection Connection { get;   private set; }
        /// <summary>
        /// DisposeAsync cancels, disposes and sets this to null; its null-conditional calls allow
        /// it never to have been created.
        /// </summary>
        public CancellationTokenSource _connectionToken;
        /// <summary>
        /// Allows up to 20 concurrent holders; DisposeAsync disposes it and sets it to null, so any
        /// use after disposal must check for null.
        /// </summary>
        public SemaphoreSlim _connectionSemaphore = new SemaphoreSlim(20, 20);
        /// <summary>
        /// CheckConnectionAsync waits on this task's result; until it is completed, every check
        /// times out after 10 seconds.
        /// </summary>
        TaskCompletionSource<ReturnedSaveFuncInfo> _connectionTask = new TaskCompletionSource<ReturnedSaveFuncInfo>();
        private readonly ILogger logger;
        private bool _isDisposed;
        /// <summary>
        /// Three states: null means the ping method is not yet known, true means pings go to the
        /// PingPong method, and false means SystemMessagesAsync calls have succeeded.
        /// </summary>
        private bool? _isOldServerVerion;
        public bool IsDisposed { get => _isDisposed; }

        #endregion


        #region Events
        public event Func<object, EventArgs, Task> OnDisposed;
        /// <summary>
        /// Handlers return Task and are raised through Utilities.RaiseEvent; StateChanged and
        /// Disconnected carry a one-item list holding EnConnectionState.Disconnected.
        /// </summary>
        public event Func<object, ConnectionEventArgs<EnConnectionState>, Task> StateChanged;
        public event Func<object, ConnectionEventArgs<EnConnectionState>, Task> Connected;
        public event Func<object, ConnectionEventArgs<EnConnectionState>, Task> Disconnected;
        #endregion

        #region Constructor & Destructor
        public RetriableHubConnection(string endPointUrl, ILogger logger)
        {
            // The whole constructor runs inside a JaegerMonitor scope that is disposed at its end;
            // any exception is logged through StartLog rather than thrown, so the caller still
            // gets an instance.
            using (new JaegerMonitor())
            {
                try
                {
                    logger?.Information("RetriableHubConnection.ctor()");
                    EndPointUrl = endPointUrl;
                    this.logger = logger;

                    // Starts the reconnect loop without awaiting it; the loop runs until
                    // IsDisposed turns true.
                    SafeTask.Run(ConnectionSemaphoreAsync);
                }
                catch (Exception exp)
                {
                    exp.StartLog();
                }
            }
        }
        /// <summary>
        /// تابعی که در هر آدرس اینترنتی فقط یک اتصال می سازد
        /// اگر قطع اتصال یا ناموفق بودن اتصال اتفاق بیافتد از سر گرفته می شود
        /// </summary>
        /// <returns></returns>
        private async Task ConnectionSemaphoreAsync()
        {
            // Each pass waits at most 10 seconds for GenerateConnectionAsync and then always 30
            // more, so a 2 s attempt gives a 32 s cycle and a hung one gives a 40 s cycle while
            // the hung attempt keeps running in the background.
            while (!IsDisposed)
            {
                try
                {
                    var delayTask = Task.Delay(10000);
                    await Task.WhenAny(GenerateConnectionAsync(nameof(ConnectionSemaphoreAsync)), delayTask).ConfigureAwait(false);
                }
                catch (Exception exp)
                {
                    // Errors are logged and the loop continues; the finally delay still runs, so
                    // the 30 s spacing holds.
                    exp.StartLog();
                }
                finally
                {
                    await Task.Delay(30 * 1000);
                }
            }
        }
        /// <summary>
        /// Reports Disconnected at once, waits 30 seconds, then starts GenerateConnectionAsync with
        /// 0 without awaiting it, so this method finishes without waiting for the attempt;
        /// cancellation is swallowed and other errors are logged.
        /// </summary>
        private async Task HandleExceptionAsync(Exception exception, string message)
        {
            try
            {
                Utilities.RaiseEvent(StateChanged, this, new ConnectionEventArgs<EnConnectionState>()
                {
                    ConnectionData = new List<EnConnectionState>() { EnConnectionState.Disconnected }
                });

                await Task.Delay(30 * 1000).ConfigureAwait(false);

                GenerateConnectionAsync(nameof(HandleExceptionAsync), 0);

               
            }
            catch (OperationCanceledException)
            { }
            catch (Exception exp)
            {
                exp.StartLog();
            }

        }


        /// <summary>
        /// Handles the hub's Closed event. If the instance is not disposed, it unhooks and disposes
        /// the closed connection, reports Disconnected through StateChanged, waits a random 0 to 4
        /// seconds to spread out reconnects, starts a new attempt in the background and then raises
        /// Disconnected.
        /// </summary>
        private async Task Connection_Closed(Exception arg)
        {
            try
            {
                Console.WriteLine("Connection_Closed:" + arg?.Message);
                // After disposal this returns right after the console line, so the call from
                // DisposeAsync starts no reconnect.
                if (IsDisposed) return;


                if (Connection != null)
                {
                    // Unhooking first keeps this handler from running again for the same
                    // connection while it is being disposed.
                    Connection.Closed -= Connection_Closed;
                    await Connection.DisposeAsync().ConfigureAwait(false);
                }

                Utilities.RaiseEvent(StateChanged, this, new ConnectionEventArgs<EnConnectionState>()
                {
                    ConnectionData = new List<EnConnectionState>() { EnConnectionState.Disconnected }
                });
                // Random.Next(0, 5) yields 0 to 4, so the delay is 0, 1000, 2000, 3000 or 4000 ms.
                await Task.Delay(new Random().Next(0, 5) * 1000).ConfigureAwait(false);
                
                // Run in the background so that Disconnected below is raised without waiting for
                // the new attempt.
                SafeTask.Run(() => GenerateConnectionAsync(nameof(Connection_Closed), 0));
                Utilities.RaiseEvent(Disconnected, this, new ConnectionEventArgs<EnConnectionState>()
                {
                    ConnectionData = new List<EnConnectionState>() { EnConnectionState.Disconnected }
                });

            }
            catch (Exception exp)
            {
                exp.StartLog("EndPointUrl: " + EndPointUrl);
            }

        }
        /// <summary>
        /// Health-check loop: after a 30 s warm-up it pings every 5 s while neither the token nor
        /// disposal stops it. A failed ping or a state other than Connected starts
        /// GenerateConnectionAsync with 3 in the background.
        /// </summary>
        private async Task PingPongAsync(CancellationToken token)
        {
            await Task.Delay(30 * 1000).ConfigureAwait(false);
            while (!token.IsCancellationRequested && !IsDisposed)
            {
                try
                {
                    try
                    {
                        // A reconnecting hub gets one extra second before its state is read again.
                        if (Connection.State == HubConnectionState.Reconnecting)
                            await Task.Delay(1000).ConfigureAwait(false);



                        // continue still runs the finally delay, after which the while condition
                        // ends the loop.
                        if (IsDisposed || token.IsCancellationRequested) continue;




                        if (Connection.State == HubConnectionState.Connected)
                        {
                            var res = await SendSystemMessagesAsync(EnServerMessageInstruction.Ping, null);
                            if (res.HasError)
                            {
                                if (token.IsCancellationRequested || IsDisposed) continue;
                                // The loop keeps running after a failed ping, so another attempt
                                // can start every 5 s while the link stays down.
                                SafeTask.Run(() => GenerateConnectionAsync("PingPong5", 3));
                            }
                        }
                        else
                            SafeTask.Run(() => GenerateConnectionAsync("PingPong1", 3));
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation here does not end the loop; only the while condition does.
                        SafeTask.Run(() => GenerateConnectionAsync("PingPong2", 3));

                    }
                    catch (SocketException SocketException)
                    {
                        if (IsDisposed || token.IsCancellationRequested) continue;

                        SafeTask.Run(() => GenerateConnectionAsync("PingPong4", 3));
                        // return still passes through the finally block, so the method ends 5 s
                        // after scheduling the reconnect.
                        return;
                    }
                    catch (Exception exp)
                    {
                        if (token.IsCancellationRequested || IsDisposed) continue;
                        // The four known disconnect messages are matched case-insensitively and
                        // not logged; any other message is logged with the endpoint. In both cases
                        // a reconnect is scheduled and the loop ends.
                        if (!exp.Message.ToLower().Contains("The remote party closed the WebSocket connection without completing the close handshake".ToLower()) &&
                            !exp.Message.ToLower().Contains("method cannot be called if the connection is not active".ToLower()) &&
                            !exp.Message.ToLower().Contains("The server closed the connection with the following error: Connection closed with an error.".ToLower()) &&
                            !exp.Message.ToLower().Contains("Server timeout".ToLower()))
                            exp.StartLog("EndPointUrl: " + EndPointUrl);

                        SafeTask.Run(() => GenerateConnectionAsync("PingPong5", 3));
                        return;
                    }
                }
                finally
                {
                    await Task.Delay(5 * 1000).ConfigureAwait(false);

                }
            }
        }
        #endregion


        #region Register Events

        /// <summary>
        /// A state other than Connected, checked after at most one extra 1 s wait while
        /// reconnecting, is returned as an error without calling the server. Each successful
        /// SystemMessagesAsync call sets _isOldServerVerion to false, so later pings keep using
        /// that method.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendSystemMessagesAsync(EnServerMessageInstruction instruction, string data)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (Connection.State == HubConnectionState.Reconnecting)
                    await Task.Delay(1000).ConfigureAwait(false);
                if (Connection.State != HubConnectionState.Connected)
                    return ret.AddError($"connection state is not conected!! {Connection.State}");




                if (instruction == EnServerMessageInstruction.Ping)
                {
                    if (_isOldServerVerion == true)
                    {
                        // PingPong returns false when no pong is available, and that becomes the
                        // error text.
                        var result = await Connection.InvokeAsync<bool>("PingPong", "ping");
                        if (!result)
                            ret.AddError("pong not exists");
                    }
                    else
                    {
                        await Connection.InvokeAsync("SystemMessagesAsync", instruction, data);
                        _isOldServerVerion = false;
                    }
                }
                else
                {
                    await Connection.InvokeAsync("SystemMessagesAsync", instruction, data);
                    _isOldServerVerion = false;
                }
            }
            catch (Exception ext)
            {
                // Only a ping sent while the server kind is still unknown gets this fallback: a
                // "Method does not exist" error retries with PingPong and sets _isOldServerVerion
                // to true, so later pings go straight to PingPong.
                if (_isOldServerVerion == null && instruction == EnServerMessageInstruction.Ping)
                {
                    if (ext.Message.Contains("Method does not exist"))
                    {

                        // "PingPong" method does not exists.
                        var result = await Connection.InvokeAsync<bool>("PingPong", "ping");
                        _isOldServerVerion = true;

                        if (!result)
                            ret.AddError("pong not exists");
                    }
                }
                else
                {
                    // The exception is stored in the result so callers see HasError; the three
                    // listed disconnect messages are kept out of the log.
                    ret.AddReturnedValue(ext);
                    if (!ext.Message.Contains("he 'InvokeCoreAsync' method cannot be called if the connection is not active")
                        && !ext.Message.Contains("An internal WebSocket error occurred.")
                        && !ext.Message.Contains("The server closed the connection with the following error"))

                        ext.StartLog("Url:" + EndPointUrl + "/" + Json.ToStringJson(ServiceInformation, false));
                }


            }
            return ret;
        }
        #endregion
        /// <summary>
        /// Repeat calls return at once. The first call sets _isDisposed before releasing anything,
        /// which stops both loops at their next check.
        /// </summary>
        public virtual async ValueTask DisposeAsync()
        {
            try
            {
                Console.WriteLine("DisposeAsync");
                if (_isDisposed) return;

                _isDisposed = true;



                _connectionToken?.Cancel();
                _connectionToken?.Dispose();
                _connectionToken = null;

                _connectionSemaphore?.Dispose();
                _connectionSemaphore = null;
                await Connection_Closed(null).ConfigureAwait(false);

                if (Connection != null)
                {
                    // Closed is unhooked before StopAsync so that stopping does not run
                    // Connection_Closed.
                    Connection.Closed -= Connection_Closed;
                    await Connection.StopAsync().ConfigureAwait(false);
                    await Connection.DisposeAsync().ConfigureAwait(false);
                }

                Connection = null;

                if (OnDisposed != null)
                    Utilities.RaiseEvent(OnDisposed, this, new EventArgs());

            }
            catch (Exception exp)
            {
                exp.StartLog();
            }
        }


        #region Call
        /// <summary>
        /// Waits for _connectionTask for up to 10 seconds; a cancelled token makes the delay finish
        /// early and gives an error marked as cancelled instead of an exception. It then copies
        /// that task's errors if there are any, and finally checks Connection for null and for the
        /// Connected state.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> CheckConnectionAsync(CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();

            // line records the last step reached, so the log from the general catch shows where it
            // failed.
            var line = 0;
            try
            {
                var delay = Task.Delay(10000, token);
                line = 1;

                var aa = _connectionTask.Task;
                line = 2;
                var taskResult = await Task.WhenAny(aa, delay).ConfigureAwait(false);
                line = 3;
                if (taskResult == delay)
                {
                    res.AddError($"Connection is null:{Connection == null}/ConnectionState:{Connection?.State}/EndPointUrl:{EndPointUrl}");
                    return res.AddErrorTokenIsCancelled();
                }


                line = 4;
                // On error, the task's errors replace anything already in res, through
                // RemoveAllPrevError.
                if ((await aa.ConfigureAwait(false)).HasError)
                    return await res.AddReturnedValueAsync(await aa.ConfigureAwait(false), ReturnedState.RemoveAllPrevError).ConfigureAwait(false);

                line = 5;
                if (Connection == null)
                    return res.AddError("Connection is Null");

                line = 6;

                // A reconnecting hub gets a random wait of 100 to 4999 ms; a token cancelled
                // during it throws OperationCanceledException, which is rethrown to the caller.
                if (Connection.State == HubConnectionState.Reconnecting)
                    await Task.Delay(new Random().Next(100, 5000), token).ConfigureAwait(false);

                // Checked again because DisposeAsync can clear Connection during the wait.
                if (Connection == null)
                    return res.AddError("Connection is Null");

                // Builds a user-facing message with PersinaServiceName, the current state and the
                // URL; it is added as an error, not thrown.
                if (Connection.State != HubConnectionState.Connected)
                    res.AddError("به علت قطع ارتباط با سرویس " + ServiceInformation.PersinaServiceName + " قادر به ادامه نیستیم.\r\n" +
                        $"وضعیت ارتباط: {Connection.State}\r\n" +
                        $"آدرس سرویس: {EndPointUrl}");


            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                exp.StartLog($"#Line_{line.ToString()}");
                res.AddReturnedValue(exp);
            }
            return res;
        }
        #endregion

        #region

        /// <summary>
        /// Disposes the current connection without unhooking Closed or clearing the property;
        /// errors are only logged.
        /// </summary>
        private async Task DisposeConnectionAsync()
        {
            try
            {
                if (Connection != null)
                    await Connection.DisposeAsync().ConfigureAwait(false);
            }
            catch (Exception exp)
            {
                exp.StartLog();
            }

        }
        /// <summary>
        /// Handles instructions pushed by the server: Pong needs nothing, PongNotExists starts
        /// GenerateConnectionAsync with 3 without awaiting it, and any other value throws, which
        /// the catch below only logs.
        /// </summary>
        private void OnSystemMessage(EnServerMessageInstruction instruction, string data)
        {
            try
            {

                switch (instruction)
                {
                    case EnServerMessageInstruction.Pong:
                        break;
                    case EnServerMessageInstruction.PongNotExists:
                        GenerateConnectionAsync("pong not exists.", 3);
                        break;
                    default:
                        throw new InvalidOperationException($"instruction is not valid:{instruction}");

                }
            }
            catch (Exception exp)
            {
                exp.StartLog();
            }
        }
     
        #endregion
    }
}
