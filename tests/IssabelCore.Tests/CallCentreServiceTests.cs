/*
 * Tests for the call-centre service, run over SignalR against the one instance the collection
 * fixture starts. Connect builds raw hub connections for the tests that play the accounting side
 * or call hub methods by name. The desktop side uses its own client classes. Pbx builds a
 * one-entry settings list with the credentials that LoopbackPbx and the asserts expect.
 * LoopbackPbx accepts the service's manager connection, answers its Login and then reads actions
 * and writes events as each test directs. Together the tests cover negotiate, relaying to every
 * accounting client and back, saved settings with PBX status, duplicate logins, forwarded PBX
 * events with their call log, and originated calls.
 */
using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Compression;
using PacketParser.Entities;
using PacketParser.Entities.CRM.CallCenter.Asterisk;
using PacketParser.Entities.Filters;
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
    public partial class CallCentreServiceTests
    {
        /// <summary>
        /// Bounds every wait on a hub event or a PBX read, so a missing message fails the test
        /// after 20 seconds instead of hanging it.
        /// </summary>
        private static readonly TimeSpan Wait = TimeSpan.FromSeconds(20);
        private readonly CallCentreServiceFixture _service;

        /// <summary>
        /// xUnit passes in the single fixture of the collection. Every test here shares one running
        /// service and its saved settings.
        /// </summary>
        public CallCentreServiceTests(CallCentreServiceFixture service)
        {
            _service = service;
        }

        /// <summary>
        /// The connection is only built, not started. Callers register their On handlers before
        /// StartAsync, so no message arrives without a handler.
        /// </summary>
        private HubConnection Connect(string hub) =>
            new HubConnectionBuilder().WithUrl(_service.BaseUrl + hub).AddNewtonsoftJsonProtocol().Build();

        /// <summary>
        /// The single entry uses admin/secret. LoopbackPbx's login and the settings asserts check
        /// these same values.
        /// </summary>
        private static List<SolvereneCallCenterBase> Pbx(int port) => new List<SolvereneCallCenterBase>
        {
            new SolvereneCallCenterBase { Ip = "127.0.0.1", Port = port, UserName = "admin", Password = "secret", FriendllyName = "PBX " + port }
        };

        [Fact]
        public async Task StartAnswersTheCallCentreHubsNegotiateOnLoopback()
        {
            using var http = new System.Net.Http.HttpClient();
            // A successful negotiate whose JSON holds a connectionId shows that the hub is mapped
            // and the service is listening.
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
            // Only the first accounting client answers. The second just records the Guid and
            // transaction name it was sent.
            first.On<Guid, object, string>("OnGetTafsil", (guid, token, tranName) =>
                first.SendAsync("GetTafsilResponse", new WebTafsil { Guid = guid, Name = "Person A", Code = 1001 }));
            second.On<Guid, object, string>("OnGetTafsil", (guid, token, tranName) => secondHeard.TrySetResult((guid, tranName)));
            await first.StartAsync();
            await second.StartAsync();
            var desktop = new TafsilClientHub(Guid.NewGuid().ToString(), _service.BaseUrl + "/TafsilClientHub", Log.Logger);
            try
            {
                var asked = Guid.NewGuid();
                // The answer comes from the first client's reply, carrying the asked Guid back.
                var answer = await desktop.GetAsync(asked, CancellationToken.None, "tran-1");

                Assert.False(answer.HasError, answer.ErrorMessage);
                Assert.Equal(asked, answer.value.Guid);
                Assert.Equal("Person A", answer.value.Name);
                // The second client received the same Guid and transaction name, so the request
                // went to both accounting clients, not just the one that answered.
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
        public async Task ARelayMethodEndingWithATokenTakesTheDesktopsRequestThatLeavesItOut()
        {
            // The turnover relay's hub methods end with a CancellationToken; the desktop's client (026) hands its
            // token to SendAsync, which does not send it.
            var accounting = Connect("/GardeshTafsilAccountingHub");
            var asked = new TaskCompletionSource<(Guid?, EnSystem, string)>();
            // The service hands its own token to SendAsync too: the accounting side gets three arguments.
            accounting.On<GardeshTafsiliFilter, EnSystem, string>("OnGetAllItems", async (filter, system, tranName) =>
            {
                // Records the filter's TafsilGuid, the system and the transaction name, so the
                // test can check that all three came through.
                asked.TrySetResult((filter.TafsilGuid, system, tranName));
                // The reply is the list as JSON bytes, GZip-compressed. The desktop's answer shows
                // it decoded: one item with Debit 250.
                await accounting.SendAsync("GetAllResponse", await GZip.Compress(Json.ToBytesJson(new List<WebGardeshTafsili> { new WebGardeshTafsili { Debit = 250 } })));
            });
            await accounting.StartAsync();
            var desktop = new GardeshTafsilClientHub(Guid.NewGuid().ToString(), _service.BaseUrl + "/GardeshTafsilClientHub", Log.Logger);
            try
            {
                var tafsil = Guid.NewGuid();
                // Here the token is the last argument, after the transaction name.
                var answer = await desktop.GetAllAsync(new GardeshTafsiliFilter { TafsilGuid = tafsil }, EnSystem.Accounting, "tran-2", CancellationToken.None);

                Assert.False(answer.HasError, answer.ErrorMessage);
                Assert.Equal((tafsil, EnSystem.Accounting, "tran-2"), await asked.Task.WaitAsync(Wait));
                Assert.Equal(250, Assert.Single(answer.value).Debit);
            }
            finally
            {
                await desktop.DisposeAsync();
                await accounting.DisposeAsync();
            }
        }

        [Fact]
        public async Task SettingsCallSavesTheListAndAnswersWithEachPbxsStatus()
        {
            // The port was free when picked and nothing is bound to it, so the service's manager
            // login cannot connect.
            var port = CallCentreServiceFixture.FreePort(); // no PBX answers there
            var desktop = new IssabelClient(Guid.NewGuid().ToString(), _service.BaseUrl + "/IssableHub", Log.Logger);
            try
            {
                var saved = await desktop.SetCallCenterSettings(Pbx(port));
                Assert.False(saved.HasError, saved.ErrorMessage);
                // The fixture points XDG_DATA_HOME at DataDirectory, so the saved list appears
                // under DaldaRo/IssableService there.
                Assert.True(File.Exists(Path.Combine(_service.DataDirectory, "DaldaRo", "IssableService", "IssabelServiceConfig.json")));

                var answer = await desktop.GetCallCenterSettings();

                Assert.False(answer.HasError, answer.ErrorMessage);
                var pbx = Assert.Single(answer.value);
                // The saved entry comes back with its port and user name intact.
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
            // Nothing listens on this port. The first ConnectToIssable still returns without
            // error, and the test relies on that.
            var pbx = Pbx(CallCentreServiceFixture.FreePort())[0];
            var hub = Connect("/IssableHub");
            await hub.StartAsync();
            try
            {
                var first = await hub.InvokeAsync<ReturnedSaveFuncInfo>("ConnectToIssable", pbx);
                // The same IP and port again must be refused while the first login is still
                // registered.
                var second = await hub.InvokeAsync<ReturnedSaveFuncInfo>("ConnectToIssable", pbx);

                Assert.False(first.HasError, first.ErrorMessage);
                Assert.True(second.HasError);
                // The refusal names the port first, then the IP.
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
            using var pbx = new LoopbackPbx();
            var desktop = new IssabelClient(Guid.NewGuid().ToString(), _service.BaseUrl + "/IssableHub", Log.Logger);
            var joined = new TaskCompletionSource<AsteriskQueueCallerJoinEventArgs>();
            var hungUp = new TaskCompletionSource<AsteriskHangupEventArgs>();
            // Each handler completes its TaskCompletionSource once. The test then awaits each with
            // the Wait bound.
            desktop.OnAsteriskQueueCallerJoin += (sender, e) => { joined.TrySetResult(e); return Task.CompletedTask; };
            desktop.OnAsteriskHangup += (sender, e) => { hungUp.TrySetResult(e); return Task.CompletedTask; };
            try
            {
                // The service logs in while it answers the settings call.
                var answered = pbx.LoginAsync();
                var saved = await desktop.SetCallCenterSettings(Pbx(pbx.Port));
                Assert.False(saved.HasError, saved.ErrorMessage);

                var login = await answered;
                Assert.Equal("admin", login["Username"]);
                Assert.Equal("secret", login["Secret"]);
                // Manager events are "Key: Value" lines ended by a blank line. This
                // QueueCallerJoin sets the queue, caller number, unique and linked IDs, and count.
                await pbx.WriteAsync("Event: QueueCallerJoin\r\nPrivilege: call,all\r\nChannel: SIP/trunk-00000001\r\n" +
                    "CallerIDNum: 09120000000\r\nUniqueid: 1700000000.1\r\nLinkedid: 1700000000.1\r\nQueue: 600\r\nPosition: 1\r\nCount: 1\r\n\r\n");
                await pbx.WriteAsync("Event: Hangup\r\nChannel: SIP/trunk-00000001\r\nUniqueid: 1700000000.1\r\n" +
                    "Linkedid: 1700000000.1\r\nCause: 16\r\nCause-txt: Normal Clearing\r\n\r\n");

                // The join arrives with Queue "600", Count 1 and Uuid from Uniqueid. The raw
                // fields are in Attributes, under lower-case keys.
                var join = await joined.Task.WaitAsync(Wait);
                Assert.Equal("600", join.Queue);
                Assert.Equal(1, join.Count);
                Assert.Equal("1700000000.1", join.Uuid);
                Assert.Equal("09120000000", join.Attributes["calleridnum"]);

                // Hangups go through the service's buffer before they are sent.
                var hangup = await hungUp.Task.WaitAsync(Wait);
                // The Cause header "16" arrives as the number 16, and Cause-txt arrives as text.
                Assert.Equal(16, hangup.Cause);
                Assert.Equal("Normal Clearing", hangup.Cause_txt);

                // Each event is also written to the call's log: a folder per linked id, a file per
                // unique id (its letters, digits and '_'). The file is made on the call's first event,
                // so the wait is for the hangup's lines in it.
                var callLog = Path.Combine(".", "LogCalls", "1700000000.1", "17000000001.json");
                // Polls up to 100 times at 100 ms, about 10 seconds, for the file to exist and
                // contain the hangup's text.
                for (var i = 0; i < 100 && !(File.Exists(callLog) && File.ReadAllText(callLog).Contains("Normal Clearing")); i++)
                    await Task.Delay(100);
                Assert.Contains("Normal Clearing", File.ReadAllText(callLog));

                var status = await desktop.GetCallCenterSettings();
                // Once login and events are done, the settings call reports this PBX Connected.
                Assert.Equal(EnConnectionState.Connected, Assert.Single(status.value).CallCenterStatus);
            }
            finally
            {
                await desktop.DisposeAsync();
            }
        }

        [Fact]
        public async Task DesktopsInternalCallIsOriginatedOnThePbx()
        {
            using var pbx = new LoopbackPbx();
            var desktop = new IssabelClient(Guid.NewGuid().ToString(), _service.BaseUrl + "/IssableHub", Log.Logger);
            try
            {
                var answered = pbx.LoginAsync();
                // The same login prelude as the event test, so the PBX link is up before the call.
                Assert.False((await desktop.SetCallCenterSettings(Pbx(pbx.Port))).HasError);
                await answered;

                var sent = await desktop.MakeInternalCall(new PacketParser.EventArgs.Crm.CallCenter.MakeInternalCallEventArgs
                {
                    CallCenterIp = "127.0.0.1", CallCenterPort = pbx.Port, Caller = "101", CallTo = "102"
                });

                Assert.False(sent.HasError, sent.ErrorMessage);
                // The internal call's Originate has Channel "SIP/" + Caller, Exten set to the
                // callee, Context "default" and Async "false".
                var originate = await pbx.ReadActionAsync();
                Assert.Equal("Originate", originate["Action"]);
                Assert.Equal("SIP/101", originate["Channel"]);
                Assert.Equal("102", originate["Exten"]);
                Assert.Equal("default", originate["Context"]);
                Assert.Equal("false", originate["Async"]);
                // Replies as a manager would: Success with the Originate's own ActionID.
                await pbx.WriteAsync($"Response: Success\r\nActionID: {originate["ActionID"]}\r\nMessage: Originate successfully queued\r\n\r\n");
            }
            finally
            {
                await desktop.DisposeAsync();
            }
        }

        /// <summary>
        /// The PBX's side of the Asterisk manager link on a loopback port: the banner, the answer
        /// to Login, then whatever the test writes; actions are read as "Key: Value" lines.
        /// </summary>
        private sealed class LoopbackPbx : IDisposable
        {
            /// <summary>
            /// Port 0 makes the OS pick the port. The constructor reads it back so Port is known
            /// before any connection arrives.
            /// </summary>
            private readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
            private TcpClient _socket;
            private StreamReader _reader;
            private StreamWriter _writer;

            public LoopbackPbx()
            {
                _listener.Start();
                Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
            }

            public int Port { get; }

            public async Task<Dictionary<string, string>> LoginAsync()
            {
                // Only one connection is accepted, within Wait. It stays the connection for every
                // later read and write.
                _socket = await _listener.AcceptTcpClientAsync().WaitAsync(Wait);
                _reader = new StreamReader(_socket.GetStream(), Encoding.ASCII);
                // AutoFlush sends each WriteAsync at once, so the service sees the banner and
                // replies without an explicit flush.
                _writer = new StreamWriter(_socket.GetStream(), Encoding.ASCII) { AutoFlush = true };
                // The banner goes first, before the Login is read.
                await WriteAsync("Asterisk Call Manager/2.10.3\r\n");
                var login = await ReadActionAsync();
                Assert.Equal("Login", login["Action"]);
                // The success reply carries the Login's ActionID.
                await WriteAsync($"Response: Success\r\nActionID: {login["ActionID"]}\r\nMessage: Authentication accepted\r\n\r\n");
                return login;
            }

            public async Task<Dictionary<string, string>> ReadActionAsync()
            {
                var action = new Dictionary<string, string>();
                string line;
                // Reads lines until a blank one or end of stream, since a null read also counts as
                // empty. Each line splits at its first colon: "Action: Login" gives key "Action"
                // and value "Login". A repeated key keeps its last value.
                while (!string.IsNullOrEmpty(line = await _reader.ReadLineAsync().WaitAsync(Wait)))
                    action[line.Substring(0, line.IndexOf(':'))] = line.Substring(line.IndexOf(':') + 1).Trim();
                return action;
            }

            /// <summary>
            /// Sends text exactly as given, so callers write their own \r\n line and block endings.
            /// </summary>
            public Task WriteAsync(string text) => _writer.WriteAsync(text);

            public void Dispose()
            {
                // _socket is null when LoginAsync never ran, so only the listener is stopped then.
                _socket?.Dispose();
                _listener.Stop();
            }
        }
    }
}
