using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Entities;
using Server.Core.Connection.Dal;
using Xunit;

namespace ServerHub.Tests
{
    /// <summary>The GPS access filter (061 ClsGps, its IEntity access method) on a client it gives nothing.</summary>
    public class GpsAccessTests
    {
        [Fact]
        public async Task ClientOutsideTheAccountingFamilyGetsNoPositionsRatherThanAFault()
        {
            var positions = new List<WebGPS> { new WebGPS { ServerStatus = ServerStatusForClient.GeoDataConfirmed } };
            var android = await ServerDataClassesTests.Logged(ENSource.Android, new WebUserAcc());

            Assert.Null(await ClsGps.GpsInstance.ApplyAccessAsync(positions, android));
        }
    }
}
