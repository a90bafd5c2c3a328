using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Services;
using PacketParser.Payamak.Entities;
using Xunit;

namespace EntityCache.Tests
{
    public class SmsApiRejectedWriteTests
    {
        /// <summary>
        /// The SMS service's API set against a loopback service that refuses every request: a
        /// delete or a save it rejects comes back to the caller as an error, not as a success.
        /// </summary>
        [Fact]
        public async Task ADeleteOrSaveTheServiceRejectsComesBackAsAnError()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var service = new HttpListener();
            service.Prefixes.Add($"http://127.0.0.1:{port}/");
            service.Start();
            _ = Task.Run(async () =>
            {
                while (service.IsListening)
                {
                    var context = await service.GetContextAsync();
                    context.Response.StatusCode = 500;
                    context.Response.Close();
                }
            });
            using var apis = new PayamakApiCollectionWithHealth(PayamakApiCollectionWithHealth.GetBaseAddress("127.0.0.1", port), "api/v1/health");

            Assert.True((await apis.NetAccountService.DeleteAsync(7, CancellationToken.None)).HasError);
            Assert.True((await apis.NetAccountService.SaveAsync(new BaseSmsNetAccount(), CancellationToken.None)).HasError);
            Assert.True((await apis.TemplateService.SaveAsync(new BaseSmsTemplate(), CancellationToken.None)).HasError);
        }
    }
}
