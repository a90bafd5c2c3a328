using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using EntityCache.Services;
using FormCustom.LockService.Class;
using PacketParser.Entities;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>
    /// The join to the lock service: with no service at the saved lock hub address the licence hubs are
    /// not registered, so the licence checks find no ObdaDexInstances.Instance and go where the code
    /// sends them.
    /// </summary>
    public class LockServiceContainterTests
    {
        [Fact]
        public async Task NoServiceAtTheSavedAddress_IsAnError_AndRegistersNothing()
        {
            var saved = LockClientSetting.GetSetting();
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var freePort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            try
            {
                await LockClientSetting.SetSettingAsync(new LockClientSetting("127.0.0.1", "0.0.0.0", freePort));
                // The setting is stored by a task of its own: wait until it reads back.
                for (var i = 0; i < 200 && LockClientSetting.GetSetting()?.Port != freePort; i++)
                    await Task.Delay(10);

                var ret = await new LockServiceContainter("test").InitializeServiceAsync(null, ENSource.Accounting);

                Assert.True(ret.HasError);
                Assert.Null(ObdaDexInstances.Instance);
            }
            finally
            {
                await LockClientSetting.SetSettingAsync(saved ?? new LockClientSetting());
            }
        }
    }
}
