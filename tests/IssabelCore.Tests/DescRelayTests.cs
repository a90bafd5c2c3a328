/*
 * Checks the description relay with three raw connections: two on the desc client hub and one on
 * the accounting hub. The asking connection sends "GetAllAsync" with a status flag, a token and a
 * transaction name. The accounting handler pings through the other desktop before replying with
 * "GetAllResponse". The one-item list must land on the asking connection's "OnGetAllItems" handler
 * and never on the other's.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace IssabelCore.Tests
{
    /// <summary>
    /// The description relay (025 DescClientHub with 017 DescAccountingHub): the accounting client's answer goes
    /// back to the desktop that asked, even when another desktop called the hub in between.
    /// </summary>
    public partial class CallCentreServiceTests
    {
        [Fact]
        public async Task TheDescriptionsReachTheDesktopThatAskedWhenAnotherDesktopPingedMeanwhile()
        {
            var asking = Connect("/DescClientHub");
            var other = Connect("/DescClientHub");
            var accounting = Connect("/DescAccountingHub");
            var askingGot = new TaskCompletionSource<List<WebDesc>>();
            var otherGot = new TaskCompletionSource<List<WebDesc>>();
            asking.On<List<WebDesc>>("OnGetAllItems", e => askingGot.TrySetResult(e));
            other.On<List<WebDesc>>("OnGetAllItems", e => otherGot.TrySetResult(e));
            // The accounting side is called through the same "OnGetAllItems" name as the desktops.
            // Its arguments are typed as object so that any form the service forwards binds.
            accounting.On<object, object, string>("OnGetAllItems", async (status, token, tranName) =>
            {
                await other.InvokeAsync<bool>("PingPong", "hello");
                await accounting.SendAsync("GetAllResponse", new List<WebDesc> { new WebDesc { Description = "Cash sale" } });
            });
            await asking.StartAsync();
            await other.StartAsync();
            await accounting.StartAsync();
            await Task.Delay(1000); // the service has handled the accounting side's connect before the question
            try
            {
                // SendAsync does not wait for a result, so the answer can arrive only through the
                // asking connection's handler.
                await asking.SendAsync("GetAllAsync", true, CancellationToken.None, "tran-7");

                // The wait is bounded by Wait, so a lost answer fails the test instead of hanging
                // it.
                Assert.Equal("Cash sale", Assert.Single(await askingGot.Task.WaitAsync(Wait)).Description);
                Assert.False(otherGot.Task.IsCompleted);
            }
            finally
            {
                await asking.DisposeAsync();
                await other.DisposeAsync();
                await accounting.DisposeAsync();
            }
        }
    }
}
