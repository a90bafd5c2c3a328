/*
 * Buffer keeps one SignalR hub connection for a context, one packet queue per Priority value and
 * the configs it last logged in with. ConnectAsync has to run first: it stores the configs,
 * disposes any earlier connection, starts a new one, logs in once per config and then flushes
 * packets queued while disconnected. The queued SendData overloads add to a queue and call
 * FlushAsync, which sends from the highest queue down and stops at the first failed send.
 * SendAndWaitForResponse and the guid overload of SendData skip the queues and call the hub
 * directly. Dispose cancels the shared token, empties the queues and waits up to five seconds for
 * the connection to close.
 */
using Microsoft.AspNetCore.SignalR.Client;
using Ninject;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Connection;
using PacketParser.Entities;
using PacketParser.EventArgs;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ClientHub
{
    /// <summary>
    /// The client's link to the server for one context: it connects to the hub named in each
    /// config, logs in with the config's credentials, sends packets by priority and raises the
    /// connection events that ClsCache passes on. A customer buffer is a second Buffer that logs in
    /// with the customer's user name and password.
    /// </summary>
    public class Buffer : IDisposable
    {
        /// <summary>
        /// One queue per Priority value, indexed through QueueIndex, so a Priority with three
        /// values gives three queues.
        /// </summary>
        private readonly ConcurrentQueue<Packet>[] _queues;
        private HubConnection _connection;
        /// <summary>
        /// Cancelled only by Dispose; it bounds the queued sends and the guid send.
        /// </summary>
        private CancellationTokenSource _tokenSource = new CancellationTokenSource();
        private readonly List<ClientConfig> _configs = new List<ClientConfig>();

        public event Func<object, BaseEventArgs, Task> Connected;
        public event Func<object, BaseEventArgs, Task> Disconnected;
        public event Func<object, System.EventArgs, Task> Connecting;
        public event Func<object, LoginResponseEventArgs, Task> LoggedIn;

        public ENSource Source { get; }
        public IKernel Kernel { get; }
        public WebContextHolder ContextHolder { get; }
        public EnConnectionType ConnectionType { get; }
        /// <summary>
        /// Once set, GetStateAsync reports Disposed whatever state the connection is in.
        /// </summary>
        public bool IsDispsed { get; private set; }
        public CancellationToken CancellationToken => _tokenSource.Token;
        /// <summary>
        /// ToList returns a new list, so callers cannot change the stored configs through this
        /// property.
        /// </summary>
        public IEnumerable<ClientConfig> Configs => _configs.ToList();
        /// <summary>The answer of the last login; Unknown until a login has been answered.</summary>
        public LoginResponseEventArgs LastLoginState { get; private set; } = new LoginResponseEventArgs { Status = EnLoginResult.Unknown };

        public Task<EnConnectionState> GetStateAsync()
        {
            // Disposed is checked first; Reconnecting is reported as Connecting, and a null
            // connection falls through to Disconnected.
            return Task.FromResult(IsDispsed ? EnConnectionState.Disposed
                : _connection?.State == HubConnectionState.Connected ? EnConnectionState.Connected
                : _connection?.State == HubConnectionState.Connecting || _connection?.State == HubConnectionState.Reconnecting ? EnConnectionState.Connecting
                : EnConnectionState.Disconnected);
        }

        public Buffer(ENSource source, IKernel kernel, WebContextHolder contextHolder, EnConnectionType connectionType = EnConnectionType.SignalRCore)
        {
            Source = source;
            Kernel = kernel;
            ContextHolder = contextHolder;
            ConnectionType = connectionType;
            _queues = Enum.GetValues(typeof(Priority)).Cast<Priority>().Select(_ => new ConcurrentQueue<Packet>()).ToArray();
        }

        /// <summary>
        /// Connects to the first config's hub and logs in with every config; the login answer of
        /// the last config is returned and raised as LoggedIn.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>> ConnectAsync(IEnumerable<ClientConfig> configs, CancellationToken cancellationToken, Guid dbGuid)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<LoginResponseEventArgs>();
            try
            {
                var list = configs?.ToList() ?? new List<ClientConfig>();
                // A null or empty list returns an error before the stored configs or the current
                // connection are touched.
                if (list.Count == 0)
                    return ret.AddError("no config to connect", nameof(configs));
                _configs.Clear();
                _configs.AddRange(list);
                if (Connecting != null)
                    await Connecting(this, System.EventArgs.Empty);
                if (_connection != null)
                    await _connection.DisposeAsync();
                // Only the first config's Url picks the hub; the other configs are used only for
                // their logins.
                _connection = new HubConnectionBuilder().WithUrl(list[0].Url).WithAutomaticReconnect().Build();
                _connection.Closed += async ex =>
                {
                    if (Disconnected != null)
                        await Disconnected(this, new BaseEventArgs());
                };
                // If the start fails, the catch below puts the exception in ret, and Connected,
                // LoggedIn and the flush do not happen.
                await _connection.StartAsync(cancellationToken);
                if (Connected != null)
                    await Connected(this, new BaseEventArgs());
                foreach (var config in list)
                {
                    cancellationToken.ThrowIfCancellationRequested();
                    config.DbGuid = dbGuid;
                    // Each answer overwrites the previous one, so with configs A then B only B's
                    // answer is kept and raised.
                    ret.value = await _connection.InvokeAsync<LoginResponseEventArgs>("Login", config, cancellationToken);
                }
                if (ret.value != null)
                    LastLoginState = ret.value;
                if (ret.value != null && LoggedIn != null)
                    await LoggedIn(this, ret.value);
                // Sends whatever was queued while disconnected; its result is not added to ret.
                await FlushAsync();
            }
            catch (OperationCanceledException ex) { ret.AddReturnedValue(ex); }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>A buffer of its own for the customer, connected with this buffer's configs.</summary>
        public async Task<ReturnedSaveFuncInfoWithValue<Buffer>> GetCustomerBufferAsync(string customerUserName, string customerPassword, CancellationToken token, int timeOut = 60000)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<Buffer>();
            using (var cts = CancellationTokenSource.CreateLinkedTokenSource(token))
            {
                // The timeout, 60000 ms by default, covers the whole connect, and the linked
                // source also passes on the caller's cancellation.
                cts.CancelAfter(timeOut);
                var cfgs = _configs.Select(p =>
                {
                    var c = p.Copy();
                    c.CustomerUsername = customerUserName;
                    c.CustomerPassword = customerPassword;
                    return c;
                }).ToList();
                ret.value = new Buffer(Source, Kernel, ContextHolder, ConnectionType);
                // ret.value is set before connecting, so a buffer comes back even when its connect
                // failed, and the caller must check ret for errors. With no stored configs the
                // DbGuid is Guid.Empty and ConnectAsync returns "no config to connect".
                ret.AddReturnedValue(await ret.value.ConnectAsync(cfgs, cts.Token, cfgs.FirstOrDefault()?.DbGuid ?? Guid.Empty));
            }
            return ret;
        }

        /// <summary>Queues the packets and sends every queue, the highest priority first.</summary>
        public async Task<ReturnedSaveFuncInfo> SendData(List<Packet> packets, Priority priorityLevel)
        {
            // A null list queues nothing but still flushes.
            foreach (var p in packets ?? new List<Packet>())
                _queues[QueueIndex(priorityLevel)].Enqueue(p);
            // While disconnected, FlushAsync returns an empty result and the packets wait in their
            // queue for a later flush.
            return await FlushAsync();
        }

        public Task SendData(Packet data, Priority priorityLevel) => SendData(new List<Packet> { data }, priorityLevel);

        /// <summary>Sends one packet at once to the client of the given connection guid.</summary>
        public async Task SendData(Packet data, string guid)
        {
            // Nothing is queued here, so an unconnected buffer throws at once.
            if (_connection?.State != HubConnectionState.Connected)
                throw new InvalidOperationException("buffer is not connected");
            await _connection.InvokeAsync("SendTo", guid, data, CancellationToken);
        }

        /// <summary>
        /// Sends the packets in batches and waits for the server's answer to each batch, retrying
        /// a failed batch.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SendAndWaitForResponse(List<Packet> packets, CancellationToken token, int timeOutSeconds = 20, short retryCount = 2, short nextRetrySeconds = 10, short batchCount = 10)
        {
            var ret = new ReturnedSaveFuncInfo();
            var list = packets ?? new List<Packet>();
            // A batchCount of zero or less is treated as 1; 25 packets with batchCount 10 go out
            // as batches of 10, 10 and 5.
            for (int i = 0; i < list.Count; i += Math.Max((int)batchCount, 1))
            {
                var batch = list.Skip(i).Take(Math.Max((int)batchCount, 1)).ToList();
                ReturnedSaveFuncInfo last = null;
                // retryCount 2 allows up to three attempts per batch.
                for (int attempt = 0; attempt <= retryCount; attempt++)
                {
                    token.ThrowIfCancellationRequested();
                    last = new ReturnedSaveFuncInfo();
                    try
                    {
                        if (_connection?.State != HubConnectionState.Connected)
                            throw new InvalidOperationException("buffer is not connected");
                        using (var cts = CancellationTokenSource.CreateLinkedTokenSource(token))
                        {
                            // This timeout cancels only the linked source, so the filter below
                            // records it and the batch is retried, while cancellation of the
                            // caller's token escapes as an exception.
                            cts.CancelAfter(TimeSpan.FromSeconds(timeOutSeconds));
                            last.AddReturnedValue(await _connection.InvokeAsync<ReturnedSaveFuncInfo>("SendAndWait", batch, cts.Token));
                        }
                    }
                    catch (Exception ex) when (!token.IsCancellationRequested)
                    {
                        last.AddReturnedValue(ex);
                    }
                    if (!last.HasError)
                        break;
                    // No delay follows the last attempt.
                    if (attempt < retryCount)
                        await Task.Delay(TimeSpan.FromSeconds(nextRetrySeconds), token);
                }
                // Only the last attempt's result is kept for a batch, and later batches are still
                // sent after a batch that failed.
                ret.AddReturnedValue(last);
            }
            return ret;
        }

        /// <summary>Drops what is still queued.</summary>
        public void Clear()
        {
            foreach (var q in _queues)
                while (q.TryDequeue(out _)) { }
        }

        private async Task<ReturnedSaveFuncInfo> FlushAsync()
        {
            var ret = new ReturnedSaveFuncInfo();
            if (_connection?.State != HubConnectionState.Connected)
                return ret;
            // Higher indexes hold higher Priority values, so those queues are drained first.
            for (int i = _queues.Length - 1; i >= 0; i--)
            {
                while (_queues[i].TryDequeue(out var packet))
                {
                    try
                    {
                        await _connection.InvokeAsync("SendData", packet, CancellationToken);
                    }
                    catch (Exception ex)
                    {
                        // The failed packet goes to the back of its queue and flushing stops, so
                        // it and every lower queue wait for the next flush.
                        _queues[i].Enqueue(packet);
                        return ret.AddReturnedValue(ex);
                    }
                }
            }
            return ret;
        }

        private int QueueIndex(Priority priority)
        {
            // A value missing from the sorted enum values maps to index 0, the lowest queue.
            var values = Enum.GetValues(typeof(Priority)).Cast<Priority>().OrderBy(p => p).ToList();
            var idx = values.IndexOf(priority);
            return idx < 0 ? 0 : idx;
        }

        public void Dispose()
        {
            if (IsDispsed)
                return;
            IsDispsed = true;
            // Cancelling first stops queued sends in progress before the connection is disposed.
            _tokenSource.Cancel();
            Clear();
            // Waits at most five seconds for the connection to close; errors here are logged, not
            // thrown.
            try { _connection?.DisposeAsync().AsTask().Wait(5000); } catch (Exception ex) { Log.Error(ex, ""); }
            _connection = null;
        }
    }
}
