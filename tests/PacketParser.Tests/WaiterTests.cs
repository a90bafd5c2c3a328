/*
 * Checks the waiters that hold a save until its response arrives. A DescWaiter or TaxWaiter is
 * created for one record Guid with a timeout in milliseconds, and WaitForSaveResponse is started
 * before any packet is parsed. Save responses for that entity are then parsed through the same
 * WebContextHolder, and the wait ends with the response whose Guid matches the record. A waiter
 * that is disposed ends its wait quickly with an error.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.TransferLayer.Waiters.Accounting.Hesab;
using Xunit;

namespace PacketParser.Tests
{
    /// <summary>
    /// A waiter holds a save until the server's save response for its record arrives.
    /// </summary>
    public class WaiterTests
    {
        [Fact]
        public async Task SaveResponseForTheRecordEndsTheWait()
        {
            var context = WebContextHolder.GetWebContextHolder(Guid.NewGuid().ToString());
            var connection = new ConnectionData(CancellationToken.None, context);
            var record = Guid.NewGuid();
            using var waiter = new DescWaiter(context, record, CancellationToken.None, 30000);
            // The wait is started before parsing, so it is already pending when the matching
            // response is handed out.
            var wait = waiter.WaitForSaveResponse("desc");

            // The first response is for another Guid and is marked false. The waiter must skip it
            // and finish with the second response, which names its record.
            var responses = new[] { new SaveResponse(0, Guid.NewGuid(), DateTime.Now, false), new SaveResponse(0, record, DateTime.Now, true, "ok") };
            foreach (var packet in WebDesc.GenerateSaveResponse(responses))
                await Packet.ParsePacket(context, packet.ToBytes(), "c", connection, new StringBuilder());

            var result = await wait;
            Assert.False(result.HasError);
            Assert.Equal(record, result.value.Guid);
        }

        [Fact]
        public async Task TaxSaveResponseForTheRecordEndsTheWaitInABatch()
        {
            var context = WebContextHolder.GetWebContextHolder(Guid.NewGuid().ToString());
            var connection = new ConnectionData(CancellationToken.None, context);
            var record = Guid.NewGuid();
            using var waiter = new TaxWaiter(context, record, CancellationToken.None, 5000);
            var wait = waiter.WaitForSaveResponse("tax");

            // Here both responses are marked true, so only the Guid, not the success flag, picks
            // out the record's response within the batch.
            var responses = new[] { new SaveResponse(0, Guid.NewGuid(), DateTime.Now, true), new SaveResponse(0, record, DateTime.Now, true, "ok") };
            foreach (var packet in WebTax.GenerateSaveResponse(responses))
                await Packet.ParsePacket(context, packet.ToBytes(), "c", connection, new StringBuilder());

            var result = await wait;
            Assert.False(result.HasError);
            Assert.Equal(record, result.value.Guid);
        }

        [Fact]
        public async Task DisposedWaiterStopsWaitingAtOnce()
        {
            var context = WebContextHolder.GetWebContextHolder(Guid.NewGuid().ToString());
            var waiter = new DescWaiter(context, Guid.NewGuid(), CancellationToken.None, 30000);
            var clock = Stopwatch.StartNew();

            // Dispose comes before the wait starts. The wait must still return an error instead of
            // running to the 30000 ms timeout, which the ten-second bound checks.
            waiter.Dispose();
            var result = await waiter.WaitForSaveResponse("desc");

            Assert.True(result.HasError);
            Assert.True(clock.Elapsed < TimeSpan.FromSeconds(10));
        }
    }
}
