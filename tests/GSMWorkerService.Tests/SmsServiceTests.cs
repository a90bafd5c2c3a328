using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace GSMWorkerService.Tests
{
    /// <summary>
    /// Starts the SMS service as its start does (Program.Main with a settings file: 127.0.0.1 and a free port, a
    /// database that does not answer, no modem DLL) and talks to it over loopback.
    /// </summary>
    public sealed class SmsServiceFixture : IAsyncLifetime
    {
        public HttpClient Client { get; private set; }

        public async Task InitializeAsync()
        {
            Environment.SetEnvironmentVariable("ASPNETCORE_APPLICATIONNAME", typeof(Program).Assembly.GetName().Name);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var settings = Path.Combine(Path.GetTempPath(), $"gsm-service-{port}.json");
            File.WriteAllText(settings, "{\"Host\":{\"Ip\":\"127.0.0.1\",\"Port\":" + port + "},\"ConnectionStrings\":{\"Default\":\"Data Source=127.0.0.1,1;Initial Catalog=Payamak;User ID=sa;Password=x;Connect Timeout=2\"}}");
            var main = Task.Run(() => Program.Main(new[] { settings }));
            Client = new HttpClient { BaseAddress = new Uri($"http://127.0.0.1:{port}/"), Timeout = TimeSpan.FromSeconds(30) };
            for (var deadline = DateTime.UtcNow.AddSeconds(60); ; await Task.Delay(200))
            {
                if (main.IsCompleted) throw new InvalidOperationException("The service stopped at its start");
                try
                {
                    if ((await Client.GetAsync("api/v1/Health")).IsSuccessStatusCode) return;
                }
                catch (HttpRequestException) when (DateTime.UtcNow < deadline) { }
            }
        }

        public Task DisposeAsync() => Task.CompletedTask;
    }

    public class SmsServiceTests : IClassFixture<SmsServiceFixture>
    {
        private readonly HttpClient client;

        public SmsServiceTests(SmsServiceFixture fixture) => client = fixture.Client;

        private static StringContent Json(string json) => new StringContent(json, Encoding.UTF8, "application/json");

        [Fact]
        public async Task HealthAndTheSmsHubAnswer()
        {
            Assert.Contains("\"version\"", await client.GetStringAsync("api/v1/Health"));
            var negotiate = await client.PostAsync("SmsHub/negotiate?negotiateVersion=1", null);
            Assert.Contains("connectionId", await negotiate.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// With no modem the send endpoint only queues the message in the outbox (here the database does not
        /// answer: the outbox logs that) and answers at once; no worker takes it.
        /// </summary>
        [Fact]
        public async Task AMessageToSendIsQueuedAndAnsweredWithNoModem()
        {
            var response = await client.PostAsync("api/v1/sms/send-for-contacts", Json("[{\"Text\":\"salam\",\"Mobile\":9121234567,\"SenderNumber\":\"-1\"}]"));
            var body = await response.Content.ReadAsStringAsync();
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("\"status\":\"Success\"", body);
        }

        /// <summary>
        /// The SMS desktop's template client (026) asks /SmsTemplateHub for the templates; the hub's read reaches
        /// the database, which does not answer here, and its error comes back in the hub's answer.
        /// </summary>
        [Fact]
        public async Task TheTemplateHubReadsTheTemplatesFromTheDatabaseForItsClient()
        {
            var hub = new ClientHub.PayamakHubs.SmsTemplateClientHub("ctx", client.BaseAddress + "SmsTemplateHub", Serilog.Log.Logger);
            Assert.False((await hub.CheckConnectionAsync()).HasError);
            var answer = await hub.GetAllAsync(CancellationToken.None);
            await hub.DisposeAsync();
            Assert.True(answer.HasError);
            Assert.Contains("SQL Server", answer.ErrorMessage);
        }

        [Fact]
        public async Task AMalformedRequestIsRefused()
        {
            var response = await client.PostAsync("api/v1/sms/send-for-contacts", Json("[{\"Text\":"));
            Assert.Equal(HttpStatusCode.BadRequest, response.StatusCode);
        }
    }
}

namespace GSMWorkerService.Tests
{
    /// <summary>The web SMS provider's client (024) against a provider the test plays on loopback.</summary>
    public class WebProviderClientTests
    {
        [Fact]
        public async Task AMessageIsPostedToTheProviderAndItsIdsAreRead()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            using var provider = new HttpListener();
            provider.Prefixes.Add($"http://127.0.0.1:{port}/sms/");
            provider.Start();
            string path = null, body = null;
            var serving = Task.Run(async () =>
            {
                var ctx = await provider.GetContextAsync();
                path = ctx.Request.Url.AbsolutePath;
                body = await new System.IO.StreamReader(ctx.Request.InputStream).ReadToEndAsync();
                var answer = Encoding.UTF8.GetBytes("{\"Message\":1,\"Result\":[4711,4712]}");
                ctx.Response.ContentType = "application/json";
                await ctx.Response.OutputStream.WriteAsync(answer, 0, answer.Length);
                ctx.Response.Close();
            });
            WebSmsStandard.Endpoints.Galtemex.Root = $"http://127.0.0.1:{port}/sms/";

            var ids = await WebSmsStandard.SmsSender.SendSmsAsync("user", "pass", "example", "salam", "09121111111,09122222222", "3000");

            await serving;
            Assert.Equal("/sms/Galtemex/SendSmsV2/", path);
            Assert.Contains("09122222222", body);
            Assert.Equal(new long[] { 4711, 4712 }, ids);
        }
    }
}
