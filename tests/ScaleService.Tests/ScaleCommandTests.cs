using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Scale;
using ScaleDal_CSharp.Classes;
using ScaleService.Controllers;
using ScaleService.Services;
using ScaleWirelessApi;
using ScaleWirelessApi.Connection;
using Xunit;

namespace ScaleService.Tests
{
    /// <summary>
    /// Commands a Wi-Fi Calmenia scale is sent (018 Commands), the scale played on loopback with its protocol's bytes.
    /// </summary>
    public class ScaleCommandTests
    {
        private const string NoDatabase = "Server=127.0.0.1;Database=ScaleDal;Integrated Security=True;Connect Timeout=1";

        private static async Task<(Calmenia2FlashCommandProvider provider, NetworkStream scale)> CalmeniaOnLoopbackAsync()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var scaleSide = new TcpClient();
            await scaleSide.ConnectAsync(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            var serverSide = await listener.AcceptTcpClientAsync();
            listener.Stop();
            var aggregator = new MessageAggregator(null, new CalmeniaManagerStore(), new ConnectionStringOptions { Default = NoDatabase }, LogCache.Instance.Value);
            var connection = await CalmeniaScaleConnection.Initialize(((IPEndPoint)serverSide.Client.LocalEndPoint).Port, serverSide, aggregator,
                new ScaleConnectionSettings { Mode = ConnectionMode.Server }, Serilog.Log.Logger, Serilog.Log.Logger);
            var info = new MicroScaleInfo { Ip = "127.0.0.1", ScaleNumber = 1, Type = ConnectionType.CALMENIA_2_FLASH_WIFI };
            var provider = new Calmenia2FlashCommandProvider(EnReadWeightType.ByRequest, connection, aggregator, info, Serilog.Log.Logger);
            // The parser's buffer-reset loop empties a filled buffer on its first pass, made when a pool thread gets to it.
            while (ThreadPool.PendingWorkItemCount > 0) await Task.Delay(10);
            await Task.Delay(100);
            return (provider, scaleSide.GetStream());
        }

        private static async Task<string> ReadCommandAsync(NetworkStream scale)
        {
            var buffer = new byte[256];
            var text = new StringBuilder();
            while (!text.ToString().Contains('$'))
                text.Append(Encoding.ASCII.GetString(buffer, 0, await scale.ReadAsync(buffer)));
            return text.ToString();
        }

        [Fact]
        public async Task A_ping_answered_with_a_weight_completes()
        {
            var (provider, scale) = await CalmeniaOnLoopbackAsync();
            var ping = provider.Ping(1);
            Assert.Equal("@*$", await ReadCommandAsync(scale));
            await scale.WriteAsync(Encoding.ASCII.GetBytes("W12.5$"));
            await ping;
        }

        [Fact]
        public async Task The_last_receipt_address_can_be_read()
        {
            var (provider, scale) = await CalmeniaOnLoopbackAsync();
            var read = provider.ReadReceiptBatch(1, 2047, 1);
            Assert.Equal("@S1,I202,A2047,D0,$", await ReadCommandAsync(scale));
            await scale.WriteAsync(Encoding.ASCII.GetBytes("@2047,1020,030512,1,2,5,\r15000,1,0,0,15000,0,\r$"));
            Assert.Equal("2047", Assert.Single(await read).MemoryNumber);
        }
    }
}
