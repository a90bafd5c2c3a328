using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ScaleWirelessApi;
using Xunit;

namespace ScaleService.Tests
{
    /// <summary>
    /// Commands a Wi-Fi Calmenia scale is sent (018 Commands), the scale played on loopback with its protocol's bytes.
    /// </summary>
    public class ScaleCommandTests
    {
        private static async Task<(Calmenia2FlashCommandProvider provider, NetworkStream scale)> CalmeniaOnLoopbackAsync()
        {
            var calmenia = await ScaleServiceTests.CalmeniaOnLoopbackAsync();
            // The parser's buffer-reset loop empties a filled buffer on its first pass, made when a pool thread gets to it.
            while (ThreadPool.PendingWorkItemCount > 0) await Task.Delay(10);
            await Task.Delay(100);
            return calmenia;
        }

        [Fact]
        public async Task A_ping_answered_with_a_weight_completes()
        {
            var (provider, scale) = await CalmeniaOnLoopbackAsync();
            var ping = provider.Ping(1);
            Assert.Equal("@*$", await ScaleServiceTests.ReadCommandAsync(scale));
            await scale.WriteAsync(Encoding.ASCII.GetBytes("W12.5$"));
            await ping;
        }

        [Fact]
        public async Task The_last_receipt_address_can_be_read()
        {
            var (provider, scale) = await CalmeniaOnLoopbackAsync();
            var read = provider.ReadReceiptBatch(1, 2047, 1);
            Assert.Equal("@S1,I202,A2047,D0,$", await ScaleServiceTests.ReadCommandAsync(scale));
            await scale.WriteAsync(Encoding.ASCII.GetBytes("@2047,1020,030512,1,2,5,\r15000,1,0,0,15000,0,\r$"));
            Assert.Equal("2047", Assert.Single(await read).MemoryNumber);
        }
    }
}
