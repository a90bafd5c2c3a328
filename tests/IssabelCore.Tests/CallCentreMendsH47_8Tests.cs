using ClientHub.AccountingHubs.Moein;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.Entities;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace IssabelCore.Tests
{
    public partial class CallCentreServiceTests
    {
        [Fact]
        public async Task AnotherDesktopConnectingDoesNotTakeAPendingAnswer()
        {
            var joining = Connect("/MoeinClientHub");
            var accounting = Connect("/MoeinAccountingHub");
            accounting.On<Guid, object, string>("OnGetAsync", async (guid, token, tranName) =>
            {
                await joining.StartAsync();
                await Task.Delay(1000); // the service has handled the connect before the answer
                await accounting.SendAsync("GetResponseAsync", new WebMoein { Guid = guid, Name = "Bank" });
            });
            await accounting.StartAsync();
            var desktop = new MoeinClientHub(Guid.NewGuid().ToString(), _service.BaseUrl + "/MoeinClientHub", Log.Logger);
            try
            {
                var answer = await desktop.GetAsync(Guid.NewGuid(), CancellationToken.None, "tran-5");

                Assert.False(answer.HasError, answer.ErrorMessage);
                Assert.Equal("Bank", answer.value.Name);
            }
            finally
            {
                await desktop.DisposeAsync();
                await joining.DisposeAsync();
                await accounting.DisposeAsync();
            }
        }
    }
}
