using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Entities;
using Server.Core.Connection;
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
            var android = await ClsConnectionData.FactoryAsync(new WebContextHolder(), Guid.NewGuid().ToString(), new LoginExtention(),
                new WebUserInformation { Source = ENSource.Android, UserAcc = new WebUserAcc(), DepId = 1, UserId = 5 }, 7, "127.0.0.1", new WebUser { Id = 5 }, null);

            Assert.Null(await ClsGps.GpsInstance.ApplyAccessAsync(positions, android));
        }
    }
}
