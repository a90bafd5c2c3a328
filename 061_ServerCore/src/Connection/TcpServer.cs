/*
 * Accepts TCP clients and carries traffic between them and ServerFactory. Each client gets a GUID
 * as its id and is kept in a concurrent dictionary under it, and the factory's send calls are
 * looked up by that id. TcpServerClient buffers what it reads, cuts it into whole frames and
 * parses them. Frames whose type lies strictly between none and ServerMessage go to
 * RecieveSystemMessagesAsync as ASCII text, and all others go to handleRecievedBytes. Outgoing
 * data is split into parts that fit a 4096-byte frame, and all parts of one message share a GUID.
 * A send lock keeps the parts of one message from interleaving with another's.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Assistance.Net;
using PacketParser.BusinessLayer;
using PacketParser.Connection;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.TaxService;

namespace Server.Core.Connection
{
    /// <summary>
    /// The main server's TCP side: the IServer that ServerFactory sends through, listening with
    /// PacketParser's TcpServerBaseConnection. Each accepted client is a TcpServerClient; its frames
    /// (BytePacketManager) go to ServerFactory: system messages (the key exchange, ping) to
    /// RecieveSystemMessagesAsync, data to handleRecievedBytes.
    /// </summary>
    public class TcpServer : TcpServerBaseConnection<TcpServerClient>, IServer
    {
        /// <summary>
        /// Keyed by TcpServerClient.ConnectionUniqueId. Every send, existence check and disconnect
        /// looks a client up here.
        /// </summary>
        private readonly ConcurrentDictionary<string, TcpServerClient> _connections = new ConcurrentDictionary<string, TcpServerClient>();
        private readonly ServerFactory _factory;
        private readonly ITaxConnectionManager _taxManager;

        public WebContextHolder WebContextHolder { get; }

        public TcpServer(ServerFactory factory, WebContextHolder context, IPAddress address, int port, ITaxConnectionManager taxManager, Serilog.ILogger logger)
            : base(address, port, logger)
        {
            _factory = factory;
            _taxManager = taxManager;
            WebContextHolder = context;
            // The server registers itself with ServerFactory as soon as it is built, so the
            // factory can route sends to it.
            ServerFactory.AddServer(this);
        }

        protected override async Task AcceptConnectionAsync(TcpClient con)
        {
            var client = new TcpServerClient(Port, con, logger);
            // The client is stored before OnConnected runs and before the default settings are
            // handled, so sends those calls make can find it.
            _connections[client.ConnectionUniqueId] = client;
            await AcceptConnectionAsync_(client);
            client.FrameReceived += Client_FrameReceived;
            client.Disposed += Client_Disposed;
            await _factory.OnConnected(this, new ConnectionDataEventArgs { ConnectionUniqueId = client.ConnectionUniqueId, Ip = client.Ip?.ToString(), context = WebContextHolder });
            // A dedicated TCP client sends no connection settings of its own: it is given the default
            // ones, which starts the key exchange (ServerFactory sends its public key).
            await _factory.RecieveSystemMessagesAsync(this, client.ConnectionUniqueId, EnServerMessageInstruction.CommSett, new ClientConnectionSettings().ToStringJson());
        }

        private async Task Client_Disposed(object sender, System.EventArgs e)
        {
            var client = (TcpServerClient)sender;
            // OnDisconnected depends on TryRemove succeeding, so a client that disposes more than
            // once is reported as disconnected only once.
            if (_connections.TryRemove(client.ConnectionUniqueId, out _))
                await _factory.OnDisconnected(this, new ConnectionDataEventArgs { ConnectionUniqueId = client.ConnectionUniqueId, Ip = client.Ip?.ToString(), context = WebContextHolder });
        }

        private async Task Client_FrameReceived(TcpServerClient client, BytePacketManager frame)
        {
            // Only types strictly inside (none, ServerMessage) count as system messages.
            // ServerMessage itself and anything outside the range take the data path below.
            if (frame.MessageType > EnServerMessageInstruction.none && frame.MessageType < EnServerMessageInstruction.ServerMessage)
            {
                // The payload is decoded as ASCII, matching the encoding SendAsync uses in the
                // other direction.
                await _factory.RecieveSystemMessagesAsync(this, client.ConnectionUniqueId, frame.MessageType, Encoding.ASCII.GetString(frame.Data));
                return;
            }
            // The builder collects the trace that handleRecievedBytes writes, and it is logged at
            // debug level once handling ends.
            var sb = new StringBuilder();
            await _factory.handleRecievedBytes(WebContextHolder, client.Ip?.ToString(), client.ConnectionUniqueId, frame.Data, sb, _taxManager);
            logger?.Debug("Data of {ConnectionUniqueId}: {Trace}", client.ConnectionUniqueId, sb.ToString());
        }

        /// <summary>
        /// A null id is turned into "" because ConcurrentDictionary throws on a null key.
        /// </summary>
        public bool ExistsConnection(string connectionUniqueId) => _connections.ContainsKey(connectionUniqueId ?? "");

        /// <summary>Sends a system message (its text in ASCII, as the client reads it).</summary>
        public async Task<ReturnedSaveFuncInfo> SendAsync(string connectionUniqueId, EnServerMessageInstruction instruction, string data, ClientConnectionSettings sett)
        {
            var ret = new ReturnedSaveFuncInfo();
            // The same null-to-"" mapping applies here, so a null id gives a "not found" error
            // rather than an exception.
            if (!_connections.TryGetValue(connectionUniqueId ?? "", out var client))
                return ret.AddError($"Connection({connectionUniqueId}) not found!");
            try
            {
                await client.SendFrameAsync(instruction, Encoding.ASCII.GetBytes(data ?? ""));
            }
            catch (Exception ex)
            {
                // A send failure is stored in the returned result rather than thrown, so callers
                // must check the result.
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>Sends data, split into frames of the client's buffer size.</summary>
        public async Task<ReturnedSaveFuncInfo> SendBytesAsync(string connectionUniqueId, byte[] data, string sender)
        {
            var ret = new ReturnedSaveFuncInfo();
            if (!_connections.TryGetValue(connectionUniqueId ?? "", out var client))
                return ret.AddError($"Connection({connectionUniqueId}) not found! sender:{sender}");
            try
            {
                // Null data is sent as an empty array, which SendFrameAsync turns into a single
                // empty frame.
                await client.SendFrameAsync(EnServerMessageInstruction.ServerMessage, data ?? new byte[0]);
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }

    /// <summary>
    /// One accepted client of TcpServer: cuts what it reads into BytePacketManager frames and joins
    /// the parts of a split message.
    /// </summary>
    public class TcpServerClient : BaseTcpClientConnection, PacketParser.Entities.Interfaces.INpDisposable
    {
        /// <summary>
        /// The same size is given to the base connection as its buffer and used for every outgoing
        /// frame.
        /// </summary>
        private const int FrameBufferSize = 4096;
        /// <summary>
        /// Holds the bytes read so far that do not yet make a whole frame. It is replaced under
        /// _pendingLock only.
        /// </summary>
        private byte[] _pending = new byte[0];
        private readonly object _pendingLock = new object();
        /// <summary>
        /// One permit, so only one SendFrameAsync writes its parts at a time.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim _sendLock = new System.Threading.SemaphoreSlim(1, 1);

        public override string PingCommand => "";
        public string ConnectionUniqueId { get; } = Guid.NewGuid().ToString();
        public event Func<TcpServerClient, BytePacketManager, Task> FrameReceived;

        public TcpServerClient(int port, TcpClient connection, Serilog.ILogger logger) : base(port, connection, logger, FrameBufferSize)
        {
            Received += OnReceived;
            InitializeAsync();
        }

        private async Task OnReceived(object sender, PacketParser.Scale.EventArguments.ReadEventArgs e)
        {
            // Frames are cut while the lock is held but handled after it is released, each one
            // awaited in turn.
            foreach (var frame in TakeFrames(e.Bytes))
            {
                var packet = BytePacketManager.ParsePacket(frame);
                if (packet != null)
                {
                    if (FrameReceived != null)
                        await FrameReceived(this, packet);
                }
                else if (!IsPendingPart(frame))
                {
                    // Neither a whole message nor a part of one: reported, and not handed on.
                    logger?.Warning("Malformed frame from {Ip} ({ConnectionUniqueId}): {Length} bytes", Ip, ConnectionUniqueId, frame.Length);
                    // The error log call is not awaited. Its task is discarded so reading goes on.
                    _ = WebErrorLog.Instance.Warning(new InvalidDataException("Malformed frame"), $"{Ip}/{ConnectionUniqueId}");
                }
            }
        }

        /// <summary>A part of a split message (kept by BytePacketManager until the others come).</summary>
        private static bool IsPendingPart(byte[] frame)
        {
            // Reads the part number at byte offset 2 and the total at offset 4. For example, total
            // 3 and part 2 gives true, while total 1 gives false, so an unparsed one-part frame
            // counts as malformed.
            short part = BitConverter.ToInt16(frame, 2), total = BitConverter.ToInt16(frame, 4);
            return total > 1 && part >= 1 && part <= total;
        }

        private System.Collections.Generic.List<byte[]> TakeFrames(byte[] bytes)
        {
            var frames = new System.Collections.Generic.List<byte[]>();
            lock (_pendingLock)
            {
                // Each read's bytes are appended to what is left over, so a frame split across
                // reads is joined.
                _pending = _pending.Concat(bytes ?? new byte[0]).ToArray();
                int length;
                // Stops when FrameLength gives no positive length or the buffer is shorter than
                // that length. For example, with 5000 bytes pending and a first frame of 4096, one
                // frame is taken and 904 bytes wait for the next read.
                while ((length = BytePacketManager.FrameLength(_pending)) > 0 && _pending.Length >= length)
                {
                    frames.Add(_pending.Take(length).ToArray());
                    _pending = _pending.Skip(length).ToArray();
                }
            }
            return frames;
        }

        public async Task SendFrameAsync(EnServerMessageInstruction type, byte[] data)
        {
            // Each chunk holds at most FrameBufferSize minus the header size, so every frame fits
            // the buffer. Empty data still makes one empty chunk, so one frame is sent.
            var chunks = data.Length == 0 ? new System.Collections.Generic.List<byte[]> { data }
                : data.Select((b, i) => (b, i)).GroupBy(x => x.i / (FrameBufferSize - BytePacketManager.PacketHeaderSize))
                    .Select(g => g.Select(x => x.b).ToArray()).ToList();
            // All parts share this GUID, which lets the receiver join them.
            var guid = Guid.NewGuid();
            await _sendLock.WaitAsync();
            try
            {
                // Parts are numbered from 1 to the count, the same range IsPendingPart accepts.
                for (short part = 1; part <= chunks.Count; part++)
                {
                    var frame = new BytePacketManager
                    {
                        MessageType = type,
                        Data = chunks[part - 1],
                        BufferSize = FrameBufferSize,
                        CurrentPart = part,
                        TotalPart = chunks.Count,
                        RefrenceGuid = guid
                    }.GeneratePacket();
                    await SendAsync(frame);
                }
            }
            finally
            {
                // The lock is released in finally, so a failed send does not block later sends.
                _sendLock.Release();
            }
        }
    }
}
