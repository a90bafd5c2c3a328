using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace FenviRel.Tests
{
    /// <summary>
    /// Starts the licence service the way its start command does (Program.Main with
    /// "service --ip 127.0.0.1 --port N", N a free loopback port), with its lock store in a fresh
    /// temporary folder, and stops it at the end through the token the start runs on.
    /// </summary>
    public sealed class LicenceServiceFixture : IAsyncLifetime
    {
        public int Port { get; private set; }
        public string StoreDirectory { get; } = Path.Combine(Path.GetTempPath(), "fenvirel-tests-" + Guid.NewGuid().ToString("N"));
        public HttpClient Client { get; private set; }
        public Uri BaseAddress => new Uri($"http://127.0.0.1:{Port}/");
        private Task<int> _main;

        public async Task InitializeAsync()
        {
            Environment.SetEnvironmentVariable("FENVIREL_LOCK_STORE", StoreDirectory);
            // In the test host the entry assembly is testhost: the application (whose controllers
            // MVC finds) is named as it is when FenviRel.dll runs.
            Environment.SetEnvironmentVariable("ASPNETCORE_APPLICATIONNAME", typeof(Program).Assembly.GetName().Name);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            _main = Task.Run(() => Program.Main(new[] { "service", "--ip", "127.0.0.1", "--port", Port.ToString() }));
            Client = new HttpClient { BaseAddress = BaseAddress, Timeout = TimeSpan.FromSeconds(30) };

            var deadline = DateTime.UtcNow.AddSeconds(60);
            while (true)
            {
                if (_main.IsCompleted)
                    throw new InvalidOperationException("The service stopped at its start: exit code " + await _main);
                try
                {
                    using var response = await Client.GetAsync("api/v1/Health");
                    if (response.IsSuccessStatusCode)
                        return;
                }
                catch (HttpRequestException) { }
                if (DateTime.UtcNow > deadline)
                    throw new TimeoutException("The service did not answer on port " + Port);
                await Task.Delay(200);
            }
        }

        public async Task DisposeAsync()
        {
            Client?.Dispose();
            var field = typeof(Program).GetField("cancellationTokenSource", BindingFlags.NonPublic | BindingFlags.Static);
            (field?.GetValue(null) as CancellationTokenSource)?.Cancel();
            await Task.WhenAny(_main, Task.Delay(TimeSpan.FromSeconds(20)));
            try { Directory.Delete(StoreDirectory, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition(Name)]
    public class LicenceServiceCollection : ICollectionFixture<LicenceServiceFixture>
    {
        public const string Name = "Licence service";
    }
}
