using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.CRM.CallCenter.Asterisk;
using PacketParser.Issabel;
using Serilog;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace IssabelCore.Tests
{
    /// <summary>
    /// The call-centre service's jobs over SignalR on loopback, each reached by the desktop's own
    /// clients (026's IssabelClient and TafsilClientHub) where the desktop is the caller; a PBX, where
    /// one is needed, is a loopback listener speaking the Asterisk manager's text protocol.
    /// </summary>
    [Collection(CallCentreServiceCollection.Name)]
    public class CallCentreServiceTests
    {
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);
        private readonly CallCentreServiceFixture _service;

        public CallCentreServiceTests(CallCentreServiceFixture service)
        {
            _service = service;
        }

        private HubConnection Connect(string hub) =>
            new HubConnectionBuilder().WithUrl(_service.BaseUrl + hub).AddNewtonsoftJsonProtocol().Build();

        private static List<SolvereneCallCenterBase> Pbx(int port) => new List<SolvereneCallCenterBase>
        {
            new SolvereneCallCenterBase { Ip = "127.0.0.1", Port = port, UserName = "admin", Password = "secret", FriendllyName = "PBX " + port }
        };

        [Fact]
        public async Task StartAnswersTheCallCentreHubsNegotiateOnLoopback()
        {
            using var http = new System.Net.Http.HttpClient();
            using var response = await http.PostAsync(_service.BaseUrl + "/IssableHub/negotiate?negotiateVersion=1", null);
            var body = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, body);
            Assert.Contains("\"connectionId\"", body);
        }

        [Fact]
        public async Task RelayHubHandsTheDesktopsRequestToEveryAccountingClientAndTheAnswerBack()
        {
            var first = Connect("/TafsilAccountingHub");
            var second = Connect("/TafsilAccountingHub");
            var secondHeard = new TaskCompletionSource<(Guid, string)>();
            first.On<Guid, object, string>("OnGetTafsil", (guid, token, tranName) =>
                first.SendAsync("GetTafsilResponse", new WebTafsil { Guid = guid, Name = "Person A", Code = 1001 }));
            second.On<Guid, object, string>("OnGetTafsil", (guid, token, tranName) => secondHeard.TrySetResult((guid, tranName)));
            await first.StartAsync();
            await second.StartAsync();
            var desktop = new TafsilClientHub(Guid.NewGuid().ToString(), _service.BaseUrl + "/TafsilClientHub", Log.Logger);
            try
            {
                var asked = Guid.NewGuid();
                var answer = await desktop.GetAsync(asked, CancellationToken.None, "tran-1");

                Assert.False(answer.HasError, answer.ErrorMessage);
                Assert.Equal(asked, answer.value.Guid);
                Assert.Equal("Person A", answer.value.Name);
                Assert.Equal((asked, "tran-1"), await secondHeard.Task.WaitAsync(Wait));
            }
            finally
            {
                await desktop.DisposeAsync();
                await first.DisposeAsync();
                await second.DisposeAsync();
            }
        }

        [Fact]
        public async Task SettingsCallSavesTheListAndAnswersWithEachPbxsStatus()
        {
            var port = CallCentreServiceFixture.FreePort(); // no PBX answers there
            var desktop = new IssabelClient(Guid.NewGuid().ToString(), _service.BaseUrl + "/IssableHub", Log.Logger);
            try
            {
                var saved = await desktop.SetCallCenterSettings(Pbx(port));
                Assert.False(saved.HasError, saved.ErrorMessage);
                Assert.True(File.Exists(Path.Combine(_service.DataDirectory, "DaldaRo", "IssableService", "IssabelServiceConfig.json")));

                var answer = await desktop.GetCallCenterSettings();

                Assert.False(answer.HasError, answer.ErrorMessage);
                var pbx = Assert.Single(answer.value);
                Assert.Equal(port, pbx.Port);
                Assert.Equal("admin", pbx.UserName);
                // The manager login failed (nothing listens), so the service reports the PBX disconnected.
                Assert.Equal(EnConnectionState.Disconnected, pbx.CallCenterStatus);
            }
            finally
            {
                await desktop.DisposeAsync();
            }
        }

        [Fact]
        public async Task ASecondLoginToTheSamePbxIsRefused()
        {
            var pbx = Pbx(CallCentreServiceFixture.FreePort())[0];
            var hub = Connect("/IssableHub");
            await hub.StartAsync();
            try
            {
                var first = await hub.InvokeAsync<ReturnedSaveFuncInfo>("ConnectToIssable", pbx);
                var second = await hub.InvokeAsync<ReturnedSaveFuncInfo>("ConnectToIssable", pbx);

                Assert.False(first.HasError, first.ErrorMessage);
                Assert.True(second.HasError);
                Assert.Contains($"There is already exists login {pbx.Port}:{pbx.Ip}", second.ErrorMessage);
            }
            finally
            {
                await hub.DisposeAsync();
            }
        }

        [Fact]
        public async Task PbxCallEventsReachTheDesktopAsTheHubMessagesTheCodeSends()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            var login = new TaskCompletionSource<Dictionary<string, string>>();
            var testDone = new TaskCompletionSource<bool>();
            var pbx = Task.Run(async () =>
            {
                using var socket = await listener.AcceptTcpClientAsync();
                var stream = socket.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                var writer = new StreamWriter(stream, Encoding.ASCII) { AutoFlush = true };
                await writer.WriteAsync("Asterisk Call Manager/2.10.3\r\n");
                var action = new Dictionary<string, string>();
                string line;
                while (!string.IsNullOrEmpty(line = await reader.ReadLineAsync()))
                    action[line.Substring(0, line.IndexOf(':'))] = line.Substring(line.IndexOf(':') + 1).Trim();
                login.TrySetResult(action);
                await writer.WriteAsync($"Response: Success\r\nActionID: {action["ActionID"]}\r\nMessage: Authentication accepted\r\n\r\n");
                await writer.WriteAsync("Event: QueueCallerJoin\r\nPrivilege: call,all\r\nChannel: SIP/trunk-00000001\r\n" +
                    "CallerIDNum: 09120000000\r\nUniqueid: 1700000000.1\r\nLinkedid: 1700000000.1\r\nQueue: 600\r\nPosition: 1\r\nCount: 1\r\n\r\n");
                await writer.WriteAsync("Event: Hangup\r\nChannel: SIP/trunk-00000001\r\nUniqueid: 1700000000.1\r\n" +
                    "Linkedid: 1700000000.1\r\nCause: 16\r\nCause-txt: Normal Clearing\r\n\r\n");
                await testDone.Task;
            });
            var desktop = new IssabelClient(Guid.NewGuid().ToString(), _service.BaseUrl + "/IssableHub", Log.Logger);
            var joined = new TaskCompletionSource<AsteriskQueueCallerJoinEventArgs>();
            var hungUp = new TaskCompletionSource<AsteriskHangupEventArgs>();
            desktop.OnAsteriskQueueCallerJoin += (sender, e) => { joined.TrySetResult(e); return Task.CompletedTask; };
            desktop.OnAsteriskHangup += (sender, e) => { hungUp.TrySetResult(e); return Task.CompletedTask; };
            try
            {
                var saved = await desktop.SetCallCenterSettings(Pbx(port));
                Assert.False(saved.HasError, saved.ErrorMessage);

                var action = await login.Task.WaitAsync(Wait);
                Assert.Equal("Login", action["Action"]);
                Assert.Equal("admin", action["Username"]);
                Assert.Equal("secret", action["Secret"]);

                var join = await joined.Task.WaitAsync(Wait);
                Assert.Equal("600", join.Queue);
                Assert.Equal(1, join.Count);
                Assert.Equal("1700000000.1", join.Uuid);
                Assert.Equal("09120000000", join.Attributes["calleridnum"]);

                // Hangups go through the service's buffer before they are sent.
                var hangup = await hungUp.Task.WaitAsync(Wait);
                Assert.Equal(16, hangup.Cause);
                Assert.Equal("Normal Clearing", hangup.Cause_txt);

                // Each event is also written to the call's log: a folder per linked id, a file per
                // unique id (its letters, digits and '_').
                var callLog = Path.Combine(".", "LogCalls", "1700000000.1", "17000000001.json");
                for (var i = 0; i < 100 && !File.Exists(callLog); i++)
                    await Task.Delay(100);
                Assert.Contains("Normal Clearing", File.ReadAllText(callLog));

                var status = await desktop.GetCallCenterSettings();
                Assert.Equal(EnConnectionState.Connected, Assert.Single(status.value).CallCenterStatus);
            }
            finally
            {
                testDone.TrySetResult(true);
                await desktop.DisposeAsync();
                listener.Stop();
            }
        }
    }
}
