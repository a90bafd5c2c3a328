using ClientHub.AccountingHubs.Customer;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace ClientHub.Tests
{
    /// <summary>
    /// CustomerClientHub.GetAsync waits on the connection semaphore without the token, so a call whose
    /// token is already cancelled takes a slot and returns the cancelled error: it must give the slot back.
    /// </summary>
    public class CustomerHubCancelledTokenTests
    {
        [Fact]
        public async Task GetAsyncWithACancelledTokenKeepsReturning()
        {
            var hub = new CustomerClientHub(Guid.NewGuid().ToString(), "http://127.0.0.1:9/CustomerHub", Log.Logger);
            try
            {
                using var cts = new CancellationTokenSource();
                cts.Cancel();
                // The semaphore has 20 slots; without the release the 20th or 21st call waits for ever.
                for (int i = 0; i < 25; i++)
                {
                    var call = hub.GetAsync(Guid.NewGuid(), cts.Token, "t");
                    Assert.Same(call, await Task.WhenAny(call, Task.Delay(5000)));
                    Assert.True(call.Result.HasError);
                }
            }
            finally
            {
                await hub.DisposeAsync();
            }
        }
    }
}
