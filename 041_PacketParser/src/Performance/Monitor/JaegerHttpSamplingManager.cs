using Jaeger.Samplers;
using Newtonsoft.Json;
using PacketParser.Performance.Entities;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace PacketParser.Performance.Monitor
{
    /// <summary>
    /// Asks the sampling endpoint how a service should sample. Each request sends the service name
    /// and the lock, username, source and version of the settings as query values; the answer is
    /// JSON with probabilisticSamplingRate and/or maxTracesPerSecond.
    /// </summary>
    public class JaegerHttpSamplingManager : ISamplingManager
    {
        private static readonly HttpClient HttpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly JaegerSamplingSettings _settings;
        private readonly string _url;

        public JaegerHttpSamplingManager(JaegerSamplingSettings settings, string url)
        {
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
            _url = url ?? throw new ArgumentNullException(nameof(url));
        }

        public async Task<SamplingStrategyResponse> GetSamplingStrategyAsync(string serviceName)
        {
            var requestUri = _url
                + (_url.Contains("?") ? "&" : "?")
                + "service=" + Uri.EscapeDataString(serviceName ?? "")
                + "&lk=" + Uri.EscapeDataString(_settings.Lk ?? "")
                + "&username=" + Uri.EscapeDataString(_settings.Username ?? "")
                + "&source=" + Uri.EscapeDataString(_settings.Source.ToString())
                + "&version=" + Uri.EscapeDataString(_settings.Version ?? "");
            using (var response = await HttpClient.GetAsync(requestUri).ConfigureAwait(false))
            {
                response.EnsureSuccessStatusCode();
                var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                return JsonConvert.DeserializeObject<SamplingStrategyResponse>(json);
            }
        }
    }
}
