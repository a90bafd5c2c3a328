using JALLEDEX;
using Newtonsoft.Json.Linq;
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
            // The suite's own /LkServerHub client (026) hands its token to InvokeAsync, not to the hub: with no
            // licence record yet, the service answers it with a refusal.
            var server = new ClientHub.ObdaDex.LockHub.LkServerHub("ctx", new Uri(_service.BaseAddress, "LkServerHub").ToString(), Serilog.Log.Logger);
            var unlicensed = await server.CheckValidLkClientAsync("client-0", Package.Accounting, CancellationToken.None);
            Assert.False(unlicensed.HasError, unlicensed.ErrorMessage);
            Assert.True(unlicensed.value.HasError);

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

            // /LkServerHub shares the seats: a fourth client is refused there too.
            var fourth = await server.CheckValidLkClientAsync("client-4", Package.Accounting, CancellationToken.None);
            await server.DisposeAsync();
            Assert.True(fourth.value.HasError);
            Assert.Equal(LkClientServerErrors.ClientListIsFull, fourth.value.Error);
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

            // The same answer through /CheckActivationHub, to the licence windows' client (026), whose token is not sent.
            var hub = new ClientHub.ObdaDex.CheckActivationHub("ctx", new Uri(_service.BaseAddress, "CheckActivationHub").ToString(), Serilog.Log.Logger);
            var viaHub = await hub.GetApplicationTypeAsync("01100012345678901", "", "", CancellationToken.None);
            await hub.DisposeAsync();
            Assert.False(viaHub.HasError, viaHub.ErrorMessage);
            Assert.Equal(Level_Accounting.none, viaHub.value);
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
