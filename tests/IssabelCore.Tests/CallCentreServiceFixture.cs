using PacketParser.Entities;
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;
using Xunit;

namespace IssabelCore.Tests
{
    /// <summary>
    /// Starts the call-centre service the way its start command does (Program.Main with
    /// "service --ip 127.0.0.1 --port N", N a free loopback port, and the shipped appsettings.json),
    /// with its call-centre settings file under a fresh temporary data folder and the bot reports
    /// pointed at a closed loopback port. The service runs until the test process ends.
    /// </summary>
    public sealed class CallCentreServiceFixture : IAsyncLifetime
    {
        public int Port { get; private set; }
        public string DataDirectory { get; } = Path.Combine(Path.GetTempPath(), "issabelcore-tests-" + Guid.NewGuid().ToString("N"));
        public string BaseUrl => $"http://127.0.0.1:{Port}";
        private Task<int> _main;

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public async Task InitializeAsync()
        {
            // The settings file lives in the user's local data folder (XDG_DATA_HOME here).
            Directory.CreateDirectory(DataDirectory);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataDirectory);
            Environment.SetEnvironmentVariable("PACKETPARSER_TELEGRAM_API_URL", "http://127.0.0.1:9/");
            WebTelegramMessage.TelegramApiUrl = "http://127.0.0.1:9/";
            Port = FreePort();
            var settings = Path.Combine(AppContext.BaseDirectory, "appsettings.json");
            _main = Task.Run(() => Program.Main(new[] { "service", "--settings", settings, "--ip", "127.0.0.1", "--port", Port.ToString() }));

            using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            var deadline = DateTime.UtcNow.AddSeconds(60);
            while (true)
            {
                if (_main.IsCompleted)
                    throw new InvalidOperationException("The service stopped at its start: exit code " + await _main);
                try
                {
                    using var response = await http.PostAsync(BaseUrl + "/IssableHub/negotiate?negotiateVersion=1", null);
                    if (response.IsSuccessStatusCode)
                        return;
                }
                catch (HttpRequestException) { }
                if (DateTime.UtcNow > deadline)
                    throw new TimeoutException("The service did not answer on port " + Port);
                await Task.Delay(200);
            }
        }

        public Task DisposeAsync()
        {
            try { Directory.Delete(DataDirectory, true); } catch (IOException) { }
            return Task.CompletedTask;
        }
    }

    [CollectionDefinition(Name)]
    public class CallCentreServiceCollection : ICollectionFixture<CallCentreServiceFixture>
    {
        public const string Name = "Call-centre service";
    }
}
