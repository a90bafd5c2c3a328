using System.Threading;
using System.Threading.Tasks;
using FormCustom.Forms;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>The hub-address check the service manager control makes, and the registry of main windows.</summary>
    public class ServiceManagementTests
    {
        [Fact]
        public async Task HubAddressCheck_RefusesWhatIsNotAnAddress_AndACancelledCheck()
        {
            Assert.True((await UrlView.CheckUrlValidationAsync("not an address", CancellationToken.None)).HasError);
            Assert.True((await UrlView.CheckUrlValidationAsync("http://127.0.0.1:7596/CheckActivationHub",
                new CancellationToken(true))).HasError);
        }

        [Fact]
        public void OwnerFactory_GivesTheWindowOfItsContextOnly()
        {
            using (var form = new FormCustom.Cache.CacheBaseForm("owner-test"))
            {
                OwnerFactory.Instance.SetOwner("owner-test", form);
                Assert.Same(form, OwnerFactory.Instance.GetOwner("owner-test"));
                Assert.Null(OwnerFactory.Instance.GetOwner("another-context"));
            }
        }
    }
}
