using JALLEDEX;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace FenviRel.Tests
{
    /// <summary>
    /// The licence service's jobs, each through the controllers and hubs the program maps, over
    /// HTTP and SignalR on loopback.
    /// </summary>
    [Collection(LicenceServiceCollection.Name)]
    public class LicenceServiceTests
    {
        private readonly LicenceServiceFixture _service;

        public LicenceServiceTests(LicenceServiceFixture service)
        {
            _service = service;
        }

        private static JToken Field(JToken token, string name) => ((JObject)token).GetValue(name, StringComparison.OrdinalIgnoreCase);

        private async Task<JObject> GetAsync(string path)
        {
            using var response = await _service.Client.GetAsync(path);
            var body = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, path + " -> " + (int)response.StatusCode + " " + body);
            return JObject.Parse(body);
        }

        private async Task<JObject> PostAsync(string path, string json = null)
        {
            using var content = json == null ? null : new StringContent(json, Encoding.UTF8, "application/json");
            using var response = await _service.Client.PostAsync(path, content);
            var body = await response.Content.ReadAsStringAsync();
            Assert.True(response.IsSuccessStatusCode, path + " -> " + (int)response.StatusCode + " " + body);
            return JObject.Parse(body);
        }

        [Fact]
        public async Task HealthAnswersTheServiceVersionAndItsStartTime()
        {
            var health = await GetAsync("api/v1/Health");

            Assert.Equal(typeof(Program).Assembly.GetName().Version.ToString(), (string)Field(health, "version"));
            Assert.Equal("1.0.0.0", (string)Field(health, "version"));
            var started = (DateTime)Field(health, "startUpTime");
            Assert.True(started > DateTime.UtcNow.AddMinutes(-10) && started <= DateTime.UtcNow.AddSeconds(5), started.ToString("O"));
        }

        [Fact]
        public async Task CheckValidClientAdmitsClientsUpToTheSeatCountThenAnswersTooManyClients()
        {
            // The licence record grants two accounting seats.
            await PostAsync("api/v1/LkEnvironment/lk-info", "{\"Net_Accounting\":2,\"ExpireDate\":\"2099-01-01T00:00:00\"}");
            var stored = await GetAsync("api/v1/LkEnvironment/lk-info");
            Assert.Equal(2, (int)Field(Field(stored, "message"), "net_Accounting"));

            async Task<JToken> CheckAsync(string client)
            {
                var answer = await PostAsync($"api/v1/LkServer/check-valid-client?clientUniqueId={client}&package={Package.Accounting}");
                return Field(answer, "value");
            }

            var first = await CheckAsync("client-1");
            var second = await CheckAsync("client-2");
            var third = await CheckAsync("client-3");

            Assert.False((bool)Field(first, "hasError"));
            Assert.Equal((int)LkClientServerErrors.None, (int)Field(first, "error"));
            Assert.False((bool)Field(second, "hasError"));
            Assert.True((bool)Field(third, "hasError"));
            Assert.Equal((int)LkClientServerErrors.ClientListIsFull, (int)Field(third, "error"));

            // The two admitted clients hold the package's seats; the refused one does not.
            var lockInformation = await GetAsync($"api/v1/LkEnvironment/lock-information?package={Package.Accounting}");
            var clients = Field(Field(lockInformation, "message"), "listOfClient").ToObject<string[]>();
            Assert.Equal(new[] { "client-1", "client-2" }, clients);

            // /LkServerHub shares the seats (the hubs take the token as an argument, as the suite's
            // ObdaDex clients send it): a fourth client is refused there too.
            await using var hub = new HubConnectionBuilder()
                .WithUrl(new Uri(_service.BaseAddress, "LkServerHub"))
                .AddNewtonsoftJsonProtocol()
                .Build();
            await hub.StartAsync();
            var fourth = await hub.InvokeAsync<WebResponseModel<PacketParser.BusinessLayer.Models.LkService.clsLkError>>(
                "CheckValidLkClientAsync", "client-4", Package.Accounting, CancellationToken.None, CancellationToken.None);
            Assert.True(fourth.Value.HasError);
            Assert.Equal(LkClientServerErrors.ClientListIsFull, fourth.Value.Error);
        }

        [Fact]
        public async Task WithNoDongleAndNoCodeTheApplicationTypeIsWhatTheCodeComputes()
        {
            // The dongle stand-in reports no dongle: the lock check answers its error code 1.
            var demo = await GetAsync($"api/v1/Demo/checklock?version=1000&package={Package.Hozoor}&ignoreHttpExceptions=true");
            Assert.Equal("1", (string)Field(demo, "value"));
            Assert.Contains(Field(demo, "result"), r => (int)Field(r, "state") == (int)ReturnedState.Error);

            // No code: no accounting level is granted (none, the inactive program).
            var accounting = await GetAsync("api/v1/CheckActivation/application-type?softwareSerial=01100012345678901");
            Assert.Equal((int)Level_Accounting.none, (int)Field(accounting, "message"));
            var withCode = await GetAsync("api/v1/CheckActivation/application-type?softwareSerial=01100012345678901&hardwareSerial=123456789012&activationCode=1234567890");
            Assert.Equal((int)Level_Accounting.none, (int)Field(withCode, "message"));

            // Attendance with no lock serial: a demo install gets level 4, any other none.
            var demoAttendance = await GetAsync("api/v1/CheckActivation/hozoor-type?isDemo=true");
            Assert.Equal((int)LevelHozor.Level4, (int)Field(demoAttendance, "message"));
            var attendance = await GetAsync("api/v1/CheckActivation/hozoor-type?isDemo=false");
            Assert.Equal((int)LevelHozor.None, (int)Field(attendance, "message"));

            // The same answer through /CheckActivationHub.
            await using var hub = new HubConnectionBuilder()
                .WithUrl(new Uri(_service.BaseAddress, "CheckActivationHub"))
                .AddNewtonsoftJsonProtocol()
                .Build();
            await hub.StartAsync();
            var viaHub = await hub.InvokeAsync<WebResponseModel<Level_Accounting>>("GetApplicationTypeAsync", "01100012345678901", "", "", CancellationToken.None, CancellationToken.None);
            Assert.Equal(Level_Accounting.none, viaHub.Value);
        }

        [Fact]
        public async Task ReturnActiveCodeSplitsASixteenCharacterCodeIntoItsFields()
        {
            // 16 characters: type = last + first ("61"), then net clients = last + first of the
            // rest ("52"), then days = characters 11 and 4 of the 12-character core ("47"), which
            // leaves the 10-character code.
            var answer = await GetAsync("api/v1/ActivationCode/returnactivecode?activationCode=1234567890123456");

            Assert.Equal("3456890123", (string)Field(answer, "message"));
            Assert.Equal("61", ActivationCodeClass.SoftType);
            Assert.Equal("52", ActivationCodeClass.ClientNetNumber);
            Assert.Equal("47", ActivationCodeClass.Days);
        }
    }
}
