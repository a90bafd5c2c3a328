using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace GSMWorkerService.Tests
{
    /// <summary>
    /// The SMS service's api/v1 answers for a template delete and an account save, with the database not
    /// answering (SmsServiceFixture).
    /// </summary>
    public class ServiceAnswerTests : IClassFixture<SmsServiceFixture>
    {
        private readonly HttpClient client;

        public ServiceAnswerTests(SmsServiceFixture fixture) => client = fixture.Client;

        /// <summary>The desktop's SmsTemplateApi deletes by "api/v1/template/{id}" with no body.</summary>
        [Fact]
        public async Task ATemplateDeleteTakesItsIdFromTheAddressAndReachesTheDatabase()
        {
            var response = await client.DeleteAsync("api/v1/template/5");
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("\"status\":\"Failed\"", await response.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task AnAccountSaveThatDidNotHappenIsNotAnsweredAsSuccess()
        {
            var response = await client.PostAsync("api/v1/net-account",
                new StringContent("{\"Title\":\"panel\",\"Username\":\"user\",\"Password\":\"pass\"}", Encoding.UTF8, "application/json"));
            var body = await response.Content.ReadAsStringAsync();
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("\"status\":\"Error\"", body);
        }
    }
}
