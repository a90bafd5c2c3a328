/*
 * Checks that the call-centre service sends the accounting side's calling-log answer only to the
 * desktop that asked. A raw accounting connection answers "OnGetAllIAsync" in two steps: it first
 * makes a second client-hub connection invoke "PingPong", and only then sends its one-report list
 * with "GetAllResponseAsync". So when the answer arrives, the other connection is the hub's latest
 * caller. The real CallingLogClientHub must still receive the report, and the other connection's
 * "OnGetAllAsync" handler must not fire.
 */
using ClientHub.AccountingHubs.Crm;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.Entities;
using PacketParser.Filters.Crm;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace IssabelCore.Tests
{
    /// <summary>
    /// The calling-log relay (017 CallingLogClientHub with CallingLogAccountingHub): the accounting client's answer
    /// goes back to the desktop that asked, even when another desktop called the hub in between.
    /// </summary>
    public partial class CallCentreServiceTests
    {
        [Fact]
        public async Task TheCallLogsReachTheDesktopThatAskedWhenAnotherDesktopPingedMeanwhile()
        {
            var other = Connect("/CallingLogClientHub");
            var accounting = Connect("/CallingLogAccountingHub");
            var otherGot = new TaskCompletionSource<List<WebCallingLogReport>>();
            other.On<List<WebCallingLogReport>>("OnGetAllAsync", e => otherGot.TrySetResult(e));
            // Handlers are registered before StartAsync, so no message that arrives right after
            // connecting is missed.
            accounting.On<object, object, string>("OnGetAllIAsync", async (filter, token, tranName) =>
            {
                // Awaiting the ping before sending the answer makes another caller sit between the
                // question and its response.
                await other.InvokeAsync<bool>("PingPong", "hello");
                await accounting.SendAsync("GetAllResponseAsync", new List<WebCallingLogReport> { new WebCallingLogReport { CallToName = "Sales desk" } });
            });
            await other.StartAsync();
            await accounting.StartAsync();
            await Task.Delay(1000); // the service has handled the accounting side's connect before the question
            // The asking desktop is the real client class, built with a fresh guid string and the
            // hub's URL, so the answer has to come back through its own GetAllAsync.
            var desktop = new CallingLogClientHub(Guid.NewGuid().ToString(), _service.BaseUrl + "/CallingLogClientHub", Log.Logger);
            try
            {
                var answer = await desktop.GetAllAsync(new CallingLogFilter(), CancellationToken.None, "tran-9");

                Assert.False(answer.HasError, answer.ErrorMessage);
                Assert.Equal("Sales desk", Assert.Single(answer.value).CallToName);
                // This only checks the moment the desktop's answer is back; a misrouted answer
                // would already have completed this source.
                Assert.False(otherGot.Task.IsCompleted);
            }
            finally
            {
                await desktop.DisposeAsync();
                await other.DisposeAsync();
                await accounting.DisposeAsync();
            }
        }
    }
}
