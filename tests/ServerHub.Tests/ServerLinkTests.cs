using BridaDor;
using ClientHub.TcpConnection;
using PacketParser;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Misc;
using Serilog.Core;
using Serilog.Events;
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace ServerHub.Tests
{
    /// <summary>
    /// The main server as its start makes it (Program.Start: ServerFactory and its TCP listener) against
    /// the desktop side of the link (ClientHub's SecuredTcpConnection) on loopback.
    /// </summary>
    public class ServerLinkTests
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>The listener opens its port in the background: waits until it accepts.</summary>
        private static async Task WaitListeningAsync(int port)
        {
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using var probe = new TcpClient();
                    await probe.ConnectAsync(IPAddress.Loopback, port);
                    return;
                }
                catch (SocketException)
                {
                    await Task.Delay(100);
                }
            }
        }

        [Fact]
        public async Task KeyExchangeCompletesAndPingIsAnswered()
        {
            int port = FreePort();
            using var server = Program.Start(IPAddress.Loopback, port);
            await WaitListeningAsync(port);
            var connection = new TcpCoreConnection(Guid.NewGuid().ToString(), $"tcp://127.0.0.1:{port}", ENCompressedMode.None, 0, ENSource.Windows);
            var secured = new SecuredTcpConnection(connection);
            var negotiated = new TaskCompletionSource<KeyEventArgs>(TaskCreationOptions.RunContinuationsAsynchronously);
            var pong = new TaskCompletionSource<EnServerMessageInstruction>(TaskCreationOptions.RunContinuationsAsynchronously);
            secured.KeyNegotiated += (s, e) => negotiated.TrySetResult(e);
            connection.RecieveSystemMessages += (s, e) =>
            {
                if (e.Instruction == EnServerMessageInstruction.pongExists || e.Instruction == EnServerMessageInstruction.pongNotExists)
                    pong.TrySetResult(e.Instruction);
                return Task.CompletedTask;
            };
            // The server speaks first, with its public key: the handlers are in place before the link opens.
            await connection.Start(CancellationToken.None);
            Assert.Equal(EnConnectionState.Connected, await connection.GetStateAsync());

            var keys = await negotiated.Task.WaitAsync(Wait);
            Assert.Equal(32, keys.SymmetricKey.Length);

            var sent = await secured.Send(EnServerMessageInstruction.ping, "");
            Assert.False(sent.HasError);
            // No login on this link yet: the server answers that it holds no connection for it.
            Assert.Equal(EnServerMessageInstruction.pongNotExists, await pong.Task.WaitAsync(Wait));
            connection.Dispose();
        }

        [Fact]
        public async Task LoginWithNoUserIsAnsweredByTheHubsHandler()
        {
            int port = FreePort();
            using var server = Program.Start(IPAddress.Loopback, port);
            await WaitListeningAsync(port);
            var connected = new ConcurrentQueue<string>();
            Func<object, ServerHub.ConnectionDataEventArgs, Task> onConnected = (s, e) => { connected.Enqueue(e.ConnectionUniqueId); return Task.CompletedTask; };
            Server.Core.Connection.ServerFactory.Instance.Connected += onConnected;
            var connection = new TcpCoreConnection(Guid.NewGuid().ToString(), $"tcp://127.0.0.1:{port}", ENCompressedMode.None, 0, ENSource.Windows);
            var secured = new SecuredTcpConnection(connection);
            var secure = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            var answer = new TaskCompletionSource<Packet>(TaskCreationOptions.RunContinuationsAsynchronously);
            secured.Secured += (s, e) => { secure.TrySetResult(true); return Task.CompletedTask; };
            connection.Received += (s, e) =>
            {
                var packet = Packet.GetPacket(e.Data, new System.Text.StringBuilder());
                if (packet?.PacketType == PacketType.Login)
                    answer.TrySetResult(packet);
                return Task.CompletedTask;
            };
            await connection.Start(CancellationToken.None);
            // The server has taken the link's key (it confirms it: IsSecured).
            await secure.Task.WaitAsync(Wait);
            // The link's id on the server: the one whose key exchange is done (not the listener's probe). The factory
            // raises Connected on a pool thread, which may run after the exchange.
            for (int i = 0; i < 50 && !connected.Any(Server.Core.Connection.ServerFactory.keys.ContainsKey); i++)
                await Task.Delay(100);
            var connectionId = connected.First(Server.Core.Connection.ServerFactory.keys.ContainsKey);
            Server.Core.Connection.ServerFactory.Instance.Connected -= onConnected;

            // A login with no user name, taken in as the server takes a link's first packet (ParseLoginPacket):
            // the hub's login handler (HubConnection) answers it through ConnectionManager. The frame itself
            // is not sent: the server's frame path loads the link's user from SQL Server first.
            var request = new[] { new LoginExtention { Username = "", Password = "" } }.GeneratePackets(PacketType.Login, (short)LoginActions.LoginRequest).Single();
            await Packet.ParseLoginPacket(WebContextHolder.GetWebContextHolder(""), request.ToBytes(), connectionId, null, new System.Text.StringBuilder());

            var reply = await answer.Task.WaitAsync(Wait);
            Assert.Equal((short)LoginActions.LoginResponse, reply.PacketActions);
            var status = new PacketParser.EventArgs.ConnectionEventArgs<PacketParser.EventArgs.LoginResponseEventArgs>(reply, "", null).ConnectionData.Single();
            Assert.Equal(EnLoginResult.NotExists, status.Status);
            connection.Dispose();
        }

        [Fact]
        public async Task MalformedFrameIsReportedAndNotHandled()
        {
            var warnings = new ConcurrentQueue<LogEvent>();
            Serilog.Log.Logger = new Serilog.LoggerConfiguration().WriteTo.Sink(new Collect(warnings)).CreateLogger();
            int port = FreePort();
            using var server = Program.Start(IPAddress.Loopback, port);
            await WaitListeningAsync(port);
            using var socket = new TcpClient();
            await socket.ConnectAsync(IPAddress.Loopback, port);
            var stream = socket.GetStream();
            Assert.Equal(EnServerMessageInstruction.publicKey, (await ReadFrameAsync(stream)).MessageType);

            // A ping whose header names part 3 of 2: no message can be made of it.
            var malformed = new BytePacketManager { MessageType = EnServerMessageInstruction.ping, CurrentPart = 3, TotalPart = 2, RefrenceGuid = Guid.NewGuid() }.GeneratePacket();
            await stream.WriteAsync(malformed);
            for (int i = 0; i < 50 && !warnings.Any(w => w.MessageTemplate.Text.StartsWith("Malformed frame")); i++)
                await Task.Delay(100);
            Assert.Contains(warnings, w => w.MessageTemplate.Text.StartsWith("Malformed frame"));
            Assert.False(stream.DataAvailable);

            // The same ping, well formed, is answered on the same link.
            await stream.WriteAsync(new BytePacketManager { MessageType = EnServerMessageInstruction.ping }.GeneratePacket());
            Assert.Equal(EnServerMessageInstruction.pongNotExists, (await ReadFrameAsync(stream)).MessageType);
        }

        private static async Task<BytePacketManager> ReadFrameAsync(Stream stream)
        {
            var header = await ReadExactlyAsync(stream, BytePacketManager.PacketHeaderSize);
            var body = await ReadExactlyAsync(stream, BytePacketManager.FrameLength(header) - header.Length);
            return BytePacketManager.ParsePacket(header.Concat(body).ToArray());
        }

        private static async Task<byte[]> ReadExactlyAsync(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int read = 0; read < count;)
            {
                int n = await stream.ReadAsync(buffer, read, count - read).WaitAsync(Wait);
                if (n == 0) throw new EndOfStreamException();
                read += n;
            }
            return buffer;
        }

        private sealed class Collect : ILogEventSink
        {
            private readonly ConcurrentQueue<LogEvent> events;
            public Collect(ConcurrentQueue<LogEvent> events) => this.events = events;
            public void Emit(LogEvent logEvent) => events.Enqueue(logEvent);
        }
    }
}
