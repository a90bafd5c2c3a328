using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.LkService;
using Xunit;

namespace EntityCache.Tests
{
    public class PeriodicActivatorTests
    {
        /// <summary>
        /// A second run for the same context replaces the first loop; clearing the context then
        /// stops the loop that the second run started.
        /// </summary>
        [Fact]
        public async Task ClearStopsTheLoopOfASecondRun()
        {
            var contextGuid = Guid.NewGuid().ToString();
            var wait = TimeSpan.FromSeconds(30);
            var started = new SemaphoreSlim(0);
            var stopped = new SemaphoreSlim(0);
            // Each call stays in the callback until its loop is stopped.
            Func<CancellationToken, Task<string>> callback = async token =>
            {
                started.Release();
                try
                {
                    await Task.Delay(Timeout.Infinite, token);
                }
                finally
                {
                    stopped.Release();
                }
                return "ok";
            };
            await LkPeriodicActivator<string>.RunAsync(contextGuid, TimeSpan.FromMilliseconds(10), callback, CancellationToken.None);
            Assert.True(await started.WaitAsync(wait));
            await LkPeriodicActivator<string>.RunAsync(contextGuid, TimeSpan.FromMilliseconds(10), callback, CancellationToken.None);
            Assert.True(await stopped.WaitAsync(wait));
            Assert.True(await started.WaitAsync(wait));

            LkPeriodicActivator<string>.Clear(contextGuid);

            Assert.True(await stopped.WaitAsync(wait));
        }
    }
}
