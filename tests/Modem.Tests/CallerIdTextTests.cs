using System.Linq;
using Modem.Dal;
using Xunit;

namespace Modem.Tests
{
    /// <summary>What the caller-ID device sends, read by the program's default patterns.</summary>
    public class CallerIdTextTests
    {
        [Fact]
        public void CallerNumberIsReadWithItsDeviceAndLine()
        {
            var found = RegexInfo.CalcNumber("D1:L2:CallerID=09121234567.\r\n", RegexInfo.RegexCallerIdNumber);

            Assert.Equal(new[] { "1", "2", "09121234567" }, found.ToArray());
        }

        [Fact]
        public void RingAndDeviceConnectGiveTheirActionAndMessage()
        {
            var ring = RegexInfo.CalcOtherEvent("D3:L1:Ring=2.", RegexInfo.RegexRing);
            var connect = RegexInfo.CalcOtherEvent("D3:DeviceConnect,Serial=778,CountLine=4.", RegexInfo.RegexDeviceConnect);

            Assert.Equal(new[] { "3", "1", "RING", "2" }, ring.ToArray());
            Assert.Equal(new[] { "3", "", "DEVICECONNECT", "SERIAL=778,COUNTLINE=4" }, connect.ToArray());
        }
    }
}
