using System.Threading.Tasks;
using BackUpDLL;
using JALLEDEX;
using PacketParser.Entities;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>The no-dongle start (Demo) and the connection-string check the service installer makes.</summary>
    public class DemoAndServiceTests
    {
        [Fact]
        public void Demo_WithoutADongle_RunsAsDemo()
        {
            var ret = Demo.IsDemo(null, Package.Accounting);
            Assert.True(ret.value);
            Assert.Equal("1", Demo.TinyErrCode);
            Assert.Equal("قفل سخت افزاری پیدا نشد", Demo._tinyErrDesc);
        }

        [Fact]
        public async Task DataBaseAction_TellsTheSignInMode()
        {
            Assert.Equal(EnSqlAuthenticationMode.WindowsAuthentication,
                await DataBaseAction.Instance.GetSqlAuthenticationModeAsync("Data Source=.;Initial Catalog=A;Integrated Security=True"));
            Assert.Equal(EnSqlAuthenticationMode.SqlServerAuthentication,
                await DataBaseAction.Instance.GetSqlAuthenticationModeAsync("Data Source=.;Initial Catalog=A;User ID=sa;Password=x"));
        }
    }
}
