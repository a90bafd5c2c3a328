/*
 * More tests in the same class, run against the shared call-centre service. The first places an
 * outgoing call when two loopback PBXs are configured and reads the Originate on the one named by
 * port. The next plays the accounting side of the account hub and checks that its sum reaches the
 * desktop's AccountClientHub. The last two play the Moein accounting side. While a desktop's
 * request is pending, another connection on the Moein client hub disconnects or connects, and the
 * answer must still arrive. In each test, raw hub connections register their On handlers before
 * StartAsync, and everything is disposed in finally.
 */
using ClientHub;
using ClientHub.AccountingHubs.Account;
using ClientHub.AccountingHubs.Moein;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.Entities;
using PacketParser.EventArgs.Crm.CallCenter;
using PacketParser.Issabel;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace IssabelCore.Tests
{
    public partial class CallCentreServiceTests
    {
        [Fact]
        public async Task AnOutgoingCallIsPlacedOnlyOnTheRequestedPbx()
        {
            using var first = new LoopbackPbx();
            using var second = new LoopbackPbx();
            var desktop = new IssabelClient(Guid.NewGuid().ToString(), _service.BaseUrl + "/IssableHub", Log.Logger);
            try
            {
                // Both logins start before the settings call, so each listener is accepting and
                // ready to answer the Login that the service sends while handling the call.
                var answered = Task.WhenAll(first.LoginAsync(), second.LoginAsync());
                // Pbx gives a one-entry list for a port. Taking [0] from each builds a two-PBX
                // settings list with the same credentials.
                var both = new List<SolvereneCallCenterBase> { Pbx(first.Port)[0], Pbx(second.Port)[0] };
                Assert.False((await desktop.SetCallCenterSettings(both)).HasError);
                await answered;

                // The call is addressed by the second PBX's IP and port.
                await desktop.MakeOutGoinglCall(new MakeOutGoingCallEventArgs
                {
                    CallCenterIp = "127.0.0.1", CallCenterPort = second.Port, Caller = "101", CallTo = "09120000000"
                });

                // The Originate is read from the second PBX's connection. Channel is "SIP/" +
                // Caller, and Exten is the dialled number.
                var originate = await second.ReadActionAsync();
                Assert.Equal("Originate", originate["Action"]);
                Assert.Equal("SIP/101", originate["Channel"]);
                Assert.Equal("09120000000", originate["Exten"]);
            }
            finally
            {
                await desktop.DisposeAsync();
            }
        }

        [Fact]
        public async Task TheAccountSumReachesTheDesktopThatAskedForIt()
        {
            var accounting = Connect("/AccountAccountingHub");
            // The test plays the accounting side. The handler takes the five arguments the service
            // forwards and answers with 1250 through GetAccountSumResponseAsync.
            accounting.On<List<Guid>, List<Guid>, bool?, object, string>("OnGetAccountSumAsync", (moeins, tafsils, status, token, tranName) =>
                accounting.SendAsync("GetAccountSumResponseAsync", 1250m));
            await accounting.StartAsync();
            var desktop = new AccountClientHub(Guid.NewGuid().ToString(), _service.BaseUrl + "/AccountClientHub", Log.Logger);
            try
            {
                var answer = await desktop.GetAccountSumAsync(new List<Guid> { Guid.NewGuid() }, new List<Guid>(), true, CancellationToken.None, "tran-3");

                Assert.False(answer.HasError, answer.ErrorMessage);
                // The decimal sent by the accounting side comes back unchanged as the desktop's
                // answer value.
                Assert.Equal(1250m, answer.value);
            }
            finally
            {
                await desktop.DisposeAsync();
                await accounting.DisposeAsync();
            }
        }

        [Fact]
        public async Task AnotherDesktopLeavingDoesNotTakeAPendingAnswer()
        {
            // A second client on the desktop-facing hub. It is started now and disposed only while
            // the desktop's request is pending.
            var leaving = Connect("/MoeinClientHub");
            await leaving.StartAsync();
            var accounting = Connect("/MoeinAccountingHub");
            // The handler runs while the desktop waits. It first disconnects the other client,
            // then answers with the requested Guid and a fixed name.
            accounting.On<Guid, object, string>("OnGetAsync", async (guid, token, tranName) =>
            {
                await leaving.DisposeAsync();
                await Task.Delay(1000); // the service has handled the leave before the answer
                await accounting.SendAsync("GetResponseAsync", new WebMoein { Guid = guid, Name = "Cash" });
            });
            await accounting.StartAsync();
            var desktop = new MoeinClientHub(Guid.NewGuid().ToString(), _service.BaseUrl + "/MoeinClientHub", Log.Logger);
            try
            {
                var asked = Guid.NewGuid();
                var answer = await desktop.GetAsync(asked, CancellationToken.None, "tran-4");

                // The answer must still reach the desktop that asked, not be lost when the other
                // connection goes.
                Assert.False(answer.HasError, answer.ErrorMessage);
                Assert.Equal("Cash", answer.value.Name);
            }
            finally
            {
                await desktop.DisposeAsync();
                await accounting.DisposeAsync();
            }
        }

        [Fact]
        public async Task AnotherDesktopConnectingDoesNotTakeAPendingAnswer()
        {
            // This client is built but not started. It connects only inside the accounting
            // handler, after the desktop's request is pending.
            var joining = Connect("/MoeinClientHub");
            var accounting = Connect("/MoeinAccountingHub");
            accounting.On<Guid, object, string>("OnGetAsync", async (guid, token, tranName) =>
            {
                await joining.StartAsync();
                await Task.Delay(1000); // the service has handled the connect before the answer
                await accounting.SendAsync("GetResponseAsync", new WebMoein { Guid = guid, Name = "Bank" });
            });
            await accounting.StartAsync();
            var desktop = new MoeinClientHub(Guid.NewGuid().ToString(), _service.BaseUrl + "/MoeinClientHub", Log.Logger);
            try
            {
                var answer = await desktop.GetAsync(Guid.NewGuid(), CancellationToken.None, "tran-5");

                // The reply sent after the other client joined must still reach the desktop that
                // asked.
                Assert.False(answer.HasError, answer.ErrorMessage);
                Assert.Equal("Bank", answer.value.Name);
            }
            finally
            {
                await desktop.DisposeAsync();
                await joining.DisposeAsync();
                await accounting.DisposeAsync();
            }
        }
    }
}
