/*
 * Tests that each brand's weight parser reports both readings when two arrive in one write. For
 * each brand, a loopback socket pair is wrapped in a Radin scale connection and the brand's parser
 * is attached. The test waits for pending pool work to drain, writes the two readings in the
 * brand's text format, and waits for two NewWeight events. The readings are compared in sorted
 * order, so the order in which they are reported does not matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Scale;
using ScaleWirelessApi;
using ScaleWirelessApi.CommandParsers;
using ScaleWirelessApi.Connection;
using Xunit;

namespace ScaleService.Tests
{
    /// <summary>
    /// The weight parsers of the scales ScaleService reads (018 CommandParsers): a scale played on loopback sends its
    /// weight text, and every reading in what arrives is reported.
    /// </summary>
    public class ScaleWeightParserTests
    {
        /// <summary>
        /// Each row is a brand and its two readings, 12.345 and 1.5, written in that brand's
        /// format.
        /// </summary>
        [Theory]
        [InlineData("Calbevan", "+12.345wn+1.500wn")]
        [InlineData("Pand", "+12.345wn+1.500wn")]
        [InlineData("SadrNew", "+12.345wn+1.500wn")]
        [InlineData("DaldaRo", " 12.345kg 01.500kg")]
        [InlineData("Takin", "wn12.345kgwn1.500kg")]
        public async Task Two_readings_in_one_chunk_are_both_reported(string brand, string text)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var scaleSide = new TcpClient();
            await scaleSide.ConnectAsync(IPAddress.Loopback, ((IPEndPoint)listener.LocalEndpoint).Port);
            var serverSide = await listener.AcceptTcpClientAsync();
            listener.Stop();
            var connection = await RadinScaleConnection.Initialize(0, serverSide, ScaleServiceTests.Aggregator(),
                new ScaleConnectionSettings { Mode = ConnectionMode.Server }, Serilog.Log.Logger, Serilog.Log.Logger);
            // WeightZarib 1 leaves each reported weight equal to the value in the text.
            var info = new MicroScaleInfo { Ip = "127.0.0.1", ScaleNumber = 1, Type = ConnectionType.TEST, WeightZarib = 1 };
            // Any brand not listed, here Takin, falls through to the Takin parser.
            IScalePacketParser parser = brand switch
            {
                "Calbevan" => new CalbevanScaleCommandParser(connection, Serilog.Log.Logger, info),
                "Pand" => new PandScaleCommandParser(connection, Serilog.Log.Logger, info),
                "SadrNew" => new SadrScaleNewCommandParser(connection, Serilog.Log.Logger, info),
                "DaldaRo" => new DaldaRo_PosScaleScaleCommandParser(connection, Serilog.Log.Logger, info),
                _ => new TakinScaleCommandParser(connection, Serilog.Log.Logger, info),
            };
            var weights = new List<decimal?>();
            var both = new TaskCompletionSource();
            // The handler may run on different threads, so the lock guards both the list and the
            // count check.
            parser.NewWeight += (_, e) =>
            {
                lock (weights)
                {
                    weights.Add(e.GrossWeight);
                    // Completes on the second reading; TrySetResult does not throw if more
                    // readings follow.
                    if (weights.Count == 2) both.TrySetResult();
                }
                return Task.CompletedTask;
            };

            // The parser's buffer-reset loop empties a filled buffer on its first pass, made when a pool thread gets to it.
            while (ThreadPool.PendingWorkItemCount > 0) await Task.Delay(10);
            // A further 100 ms after the pool drains, before the readings are written.
            await Task.Delay(100);
            await scaleSide.GetStream().WriteAsync(Encoding.ASCII.GetBytes(text));
            // Fails after 20 seconds if the two readings are not both reported.
            await both.Task.WaitAsync(TimeSpan.FromSeconds(20));
            // Sorted ascending, 1.5 comes before 12.345; DaldaRo's 01.500 must also read as 1.5.
            Assert.Equal(new decimal?[] { 1.5m, 12.345m }, weights.OrderBy(w => w));
        }
    }
}
