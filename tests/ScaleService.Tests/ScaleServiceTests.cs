/*
 * Tests the scale service without a database server or real scales. One test runs the program as a
 * service from a temporary settings file. It connects to the service's SignalR hub and checks that
 * the database status call reports the failed connection. The other tests build scale connections
 * over a loopback socket pair, with the test playing the scale's end. They drive a command
 * provider, a weight parser, the Pand background service and a sale object. FreePort, Aggregator,
 * CalmeniaOnLoopbackAsync and ReadCommandAsync are also used by the other scale test classes in
 * this namespace.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using PacketParser;
using PacketParser.Assistance.Net;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities.Interfaces;
using ScaleDal_CSharp.Classes;
using ScaleService.BackgroundServices;
using ScaleService.Connection;
using ScaleService.Controllers;
using ScaleService.Services;
using ScaleWirelessApi;
using ScaleWirelessApi.CommandParsers;
using ScaleWirelessApi.Connection;
using Xunit;

namespace ScaleService.Tests
{
    /// <summary>
    /// No SQL Server runs here: the service's database is an address on this machine where none answers, and a scale is
    /// played on loopback with its protocol's bytes.
    /// </summary>
    public class ScaleServiceTests
    {
        /// <summary>
        /// Connect Timeout=1 makes each attempt to reach the database give up after one second.
        /// </summary>
        private const string NoDatabase = "Server=127.0.0.1;Database=ScaleDal;Integrated Security=True;Connect Timeout=1";

        /// <summary>
        /// Binds port 0 so the system picks a free loopback port, then stops the listener and
        /// returns the port for the caller to use.
        /// </summary>
        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        /// <summary>
        /// A MessageAggregator with null as its first argument, an empty Calmenia manager store and
        /// the connection string that reaches no server.
        /// </summary>
        internal static MessageAggregator Aggregator()
            => new MessageAggregator(null, new CalmeniaManagerStore(), new ConnectionStringOptions { Default = NoDatabase }, LogCache.Instance.Value);

        [Fact]
        public async Task Started_as_a_user_does_the_service_answers_its_hubs_with_the_database_steps_outcome()
        {
            int port = FreePort();
            // The port is part of the file name, so each run gets its own settings file.
            string settings = Path.Combine(Path.GetTempPath(), $"scale-{port}.json");
            // Host.Ip and Host.Port place the service's listener, and ConnectionStrings.Default is
            // the database that cannot be reached. The braces are doubled because this is an
            // interpolated string.
            File.WriteAllText(settings, $"{{\"Host\":{{\"Ip\":\"127.0.0.1\",\"Port\":{port}}},\"ConnectionStrings\":{{\"Default\":\"{NoDatabase}\"}}}}");
            // Started on a pool thread and not awaited, because the test talks to the service
            // while it runs.
            _ = Task.Run(() => Program.Main(new[] { "service", "--settings", settings }));

            var hub = new HubConnectionBuilder().WithUrl($"http://127.0.0.1:{port}/servicehub").AddNewtonsoftJsonProtocol().Build();
            // Retries every 500 ms while the host is starting. After 120 failed attempts, about a
            // minute, the HttpRequestException is no longer caught and fails the test.
            for (int i = 0; hub.State != HubConnectionState.Connected; i++)
            {
                try { await hub.StartAsync(); }
                catch (HttpRequestException) when (i < 120) { await Task.Delay(500); }
            }
            Assert.True(await hub.InvokeAsync<bool>("PingPong", "ping"));
            // The status call goes through the database step, which cannot connect, so it returns
            // HasError with a message naming SQL Server.
            var status = await hub.InvokeAsync<ReturnedSaveFuncInfo>("GetFendadorStatusAsync");
            Assert.True(status.HasError);
            Assert.Contains("SQL Server", status.ErrorMessage);
            await hub.DisposeAsync();
        }

        /// <summary>
        /// The service side of a Wi-Fi Calmenia scale: the scale connects, the provider sends its command, the scale answers.
        /// </summary>
        internal static async Task<(Calmenia2FlashCommandProvider provider, NetworkStream scale)> CalmeniaOnLoopbackAsync()
        {
            // Builds a connected socket pair on loopback. scaleSide plays the scale and serverSide
            // goes to the service's connection; the listener is only needed for the accept.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var scaleSide = new TcpClient();
            await scaleSide.ConnectAsync(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            var serverSide = await listener.AcceptTcpClientAsync();
            listener.Stop();
            var aggregator = Aggregator();
            // The service side is wrapped as a server-mode Calmenia connection on its own local
            // port.
            var connection = await CalmeniaScaleConnection.Initialize(((IPEndPoint)serverSide.Client.LocalEndPoint).Port, serverSide, aggregator,
                new ScaleConnectionSettings { Mode = ConnectionMode.Server }, Serilog.Log.Logger, Serilog.Log.Logger);
            var info = new MicroScaleInfo { Ip = "127.0.0.1", ScaleNumber = 1, Type = ConnectionType.CALMENIA_2_FLASH_WIFI };
            var provider = new Calmenia2FlashCommandProvider(EnReadWeightType.ByRequest, connection, aggregator, info, Serilog.Log.Logger);
            // The provider writes to serverSide, and the test reads and answers through
            // scaleSide's stream.
            return (provider, scaleSide.GetStream());
        }

        /// <summary>
        /// Reads until a '$' arrives, because one command may come in several reads, and returns
        /// all the text read, including the '$'.
        /// </summary>
        internal static async Task<string> ReadCommandAsync(NetworkStream scale)
        {
            var buffer = new byte[256];
            var text = new StringBuilder();
            while (!text.ToString().Contains('$'))
                text.Append(Encoding.ASCII.GetString(buffer, 0, await scale.ReadAsync(buffer)));
            return text.ToString();
        }

        [Fact]
        public async Task A_Calmenia_clock_read_is_sent_as_the_protocols_bytes_and_its_reply_parsed_and_a_malformed_reply_is_refused()
        {
            var (provider, scale) = await CalmeniaOnLoopbackAsync();
            // The test reads the command before writing the reply, so the provider has already
            // sent it when the answer arrives.
            var read = provider.ReadRtc(1);
            Assert.Equal("@S1,I101,A0,D0,$", await ReadCommandAsync(scale));
            // The D field carries the date and time after the underscore; the test expects hour
            // 10, minute 20 and second 30 from it.
            await scale.WriteAsync(Encoding.ASCII.GetBytes("@S1,I101,A0,D03/05/12_10:20:30,$"));
            var clock = await read;
            Assert.Equal((10, 20, 30), (clock.Hour, clock.Minute, clock.Second));

            // A second read on the same connection; its command is consumed without checking.
            read = provider.ReadRtc(1);
            await ReadCommandAsync(scale);
            await scale.WriteAsync(Encoding.ASCII.GetBytes("@S1,I101,A0,Dnot-a-clock,$"));
            // A D field that is not a clock must make the awaited read throw.
            await Assert.ThrowsAnyAsync<Exception>(() => read);
        }

        [Fact]
        public async Task A_Radin_scales_weight_text_is_read_in_thousandths_times_the_scales_factor()
        {
            // Builds the same loopback socket pair, this time wrapped as a Radin connection.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var scaleSide = new TcpClient();
            await scaleSide.ConnectAsync(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            var serverSide = await listener.AcceptTcpClientAsync();
            listener.Stop();
            var connection = await RadinScaleConnection.Initialize(0, serverSide, Aggregator(),
                new ScaleConnectionSettings { Mode = ConnectionMode.Server }, Serilog.Log.Logger, Serilog.Log.Logger);
            var parser = new RadinScaleCommandParser(connection, Serilog.Log.Logger,
                new MicroScaleInfo { Ip = "127.0.0.1", ScaleNumber = 2, Type = ConnectionType.TEST, WeightZarib = 2 });
            // Lets the first reported weight be awaited. TrySetResult stops a later reading from
            // throwing once the result is set.
            var weight = new TaskCompletionSource<decimal?>();
            parser.NewWeight += (_, e) => { weight.TrySetResult(e.GrossWeight); return Task.CompletedTask; };

            await scaleSide.GetStream().WriteAsync(Encoding.ASCII.GetBytes("12345"));
            // Fails after 10 seconds if no weight is reported.
            Assert.Equal(24.69m, await weight.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        }

        [Fact]
        public async Task The_scale_list_decides_which_scales_a_brands_service_connects_to()
        {
            int pandPort = FreePort(), otherPort = FreePort();
            var aggregator = Aggregator();
            var listeners = new TcpListenerManager<TcpServerConnectionBase>();
            // The background service is built with the unreachable connection string and a
            // listener manager the test can inspect.
            var service = new PandBackgroundService(new ScaleConnectionManager(NoDatabase, aggregator, Serilog.Log.Logger), aggregator,
                listeners, new ConnectionStringOptions { Default = NoDatabase }, LogCache.Instance.Value);
            // One Pand scale and one TakinRS232 scale, each on its own free loopback port.
            var scales = new List<IScaleInfo>
            {
                new ClsScaleInfo { Id = 1, ScaleId = 1, ConnetcionType = ConnectionType.Pand, IpSerialPortName = "127.0.0.1", IpPortSerialSpeed = pandPort },
                new ClsScaleInfo { Id = 2, ScaleId = 2, ConnetcionType = ConnectionType.TakinRS232, IpSerialPortName = "127.0.0.1", IpPortSerialSpeed = otherPort },
            };

            service.ConnectScales(scales);

            // Only the Pand scale's port gets a listener; the Takin entry is skipped by this
            // service.
            Assert.Equal(new[] { pandPort }, listeners.Keys);
            using var pand = new TcpClient();
            // Retries up to 40 times at 250 ms, about 10 seconds, while the listener starts.
            for (int i = 0; !pand.Connected; i++)
            {
                try { await pand.ConnectAsync(IPAddress.Loopback, pandPort); }
                catch (SocketException) when (i < 40) { await Task.Delay(250); }
            }
            using var other = new TcpClient();
            // Nothing listens on the Takin scale's port, so the connect is refused with a
            // SocketException.
            await Assert.ThrowsAsync<SocketException>(() => other.ConnectAsync(IPAddress.Loopback, otherPort));
            // Disposing the listener manager frees the Pand port.
            listeners.Dispose();
        }

        [Fact]
        public void A_scale_sale_sums_its_lines_less_the_discount_plus_tax_and_waits_to_be_read()
        {
            var lines = new List<ClsScale_SaleDet>
            {
                new ClsScale_SaleDet { TotalPriceOnScale = 100 },
                new ClsScale_SaleDet { TotalPriceOnScale = 50 },
            };
            // Lines of 100 and 50 with discount 10 and tax 9 give a sum of 150 and a total of 150
            // - 10 + 9 = 149. The string "7" comes back as ClerkNo 7.
            var sale = new ClsScale_Sales(lines, "1", "7", 12, "127.0.0.1", tax: 9, discount: 10, DateTime.Now, DateTime.Now, 3, "", NoDatabase);

            Assert.Equal((150m, 149m, (short)2, 7), (sale.SumOnScale, sale.TotalSumOnScale, sale.Count, sale.ClerkNo));
            Assert.Equal(ReadStatus.NotRead, sale.ReadSt);
            // The scale's name and id are not taken from these arguments and stay empty and 0.
            Assert.Equal(("", 0), (sale.ScaleName, sale.ScaleId));
        }
    }
}
