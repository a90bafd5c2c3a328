using BridaDor;
using ClientHub.TcpConnection;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using PacketParser.Misc;
using System;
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
    }
}
