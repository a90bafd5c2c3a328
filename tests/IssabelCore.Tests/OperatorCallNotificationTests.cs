/*
 * Two ReportHub connections log in with the same extension, 517, and the older one is then closed.
 * A call saved afterwards through IssableHub's "SetSaveResponseAsync" names 517 as its caller id.
 * That call must still reach the newer connection's "SaveResponseSendToAllClient" handler.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.Connection;
using PacketParser.Entities;
using System.Threading.Tasks;
using Xunit;

namespace IssabelCore.Tests
{
    /// <summary>
    /// Call notifications to operators (017 ReportHub): a saved call goes to the live connection of each extension it
    /// names.
    /// </summary>
    public partial class CallCentreServiceTests
    {
        [Fact]
        public async Task AnOperatorWhoLogsInAgainStillGetsCallsAfterTheOldConnectionCloses()
        {
            var old = Connect("/ReportHub");
            await old.StartAsync();
            await old.InvokeAsync("LoginAsync", new LoginCallCenterToIssabel { ExtentionNumber = 517 });
            var current = Connect("/ReportHub");
            var notified = new TaskCompletionSource<WebCallingLog>();
            current.On<WebCallingLog>("SaveResponseSendToAllClient", log => notified.TrySetResult(log));
            await current.StartAsync();
            await current.InvokeAsync("LoginAsync", new LoginCallCenterToIssabel { ExtentionNumber = 517 });
            // The old connection leaves only after the current one has logged in, so its leave
            // must not take extension 517 away from the live connection.
            await old.DisposeAsync();
            await Task.Delay(1000); // the service has handled the old connection's leave
            var accounting = Connect("/IssableHub");
            await accounting.StartAsync();
            try
            {
                // The caller id "517" is what ties this call to the logged-in extension; the
                // dialed number is not 517.
                await accounting.InvokeAsync("SetSaveResponseAsync", new WebCallingLog { CallerIdNumber = "517", DialedNumber = "02100000000" });

                Assert.Equal("517", (await notified.Task.WaitAsync(Wait)).CallerIdNumber);
            }
            finally
            {
                await accounting.DisposeAsync();
                await current.DisposeAsync();
            }
        }
    }
}
