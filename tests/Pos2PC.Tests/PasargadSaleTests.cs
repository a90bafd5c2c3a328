/*
 * Tests that a sale sent to the Pasargad terminal ends when the caller's token is cancelled. The
 * terminal accepts the connection and never writes. The manager is pointed at a loopback listener
 * through the config's IP and port, and the token cancels after 3 seconds. The test checks that
 * the sale finishes well within 30 seconds and reports an error.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using Pos2PC.Classes;
using Xunit;

namespace Pos2PC.Tests
{
    /// <summary>
    /// A card sale on the Pasargad terminal, which answers JSON over TCP (019 Pos2PcManager); the terminal is played
    /// on loopback.
    /// </summary>
    public class PasargadSaleTests
    {
        [Fact]
        public async Task A_sale_the_terminal_never_answers_ends_when_the_caller_cancels()
        {
            // Port 0 lets the system pick a free loopback port, which is passed to the manager as
            // BaudRateTcpPortNo.
            var terminal = new TcpListener(IPAddress.Loopback, 0);
            terminal.Start();
            var config = new PossConfig
            {
                ConnectionType = EnumConnectionType.Pasargad,
                SerialPortNameIp = "127.0.0.1",
                BaudRateTcpPortNo = ((IPEndPoint)terminal.LocalEndpoint).Port,
                Price = 150000
            };
            var cancel = new CancellationTokenSource(TimeSpan.FromSeconds(3));
            var sale = new Pos2PcManager(Guid.NewGuid().ToString(), config, null).ReceivedDataFromPosAsync(cancel.Token);
            // The connection is accepted and held open without writing, so the sale waits for a
            // reply that never comes.
            using (var silent = await terminal.AcceptTcpClientAsync())
            {
                // WhenAny returns the sale task itself only if it finished before the 30-second
                // delay.
                Assert.Same(sale, await Task.WhenAny(sale, Task.Delay(TimeSpan.FromSeconds(30))));
                Assert.True((await sale).HasError);
            }
            terminal.Stop();
        }
    }
}
