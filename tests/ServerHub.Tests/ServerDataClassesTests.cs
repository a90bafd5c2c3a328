using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.Entities;
using Server.Core.Connection;
using Server.Core.Connection.Dal;
using Xunit;

namespace ServerHub.Tests
{
    /// <summary>The server's data classes (044 ServerHub.Dal, built in Server.Core) on rules that need no SQL Server.</summary>
    public class ServerDataClassesTests
    {
        [Fact]
        public async Task DepotsReachOnlyAccountingClientsAndAUserWithoutAllDepotsSeesOnlyTheirs()
        {
            var own = new WebDepot { Guid = Guid.NewGuid() };
            var other = new WebDepot { Guid = Guid.NewGuid() };
            var depots = new List<WebDepot> { own, other };

            var limited = await Logged(ENSource.Windows, new WebUserAcc { AllDepotsAccess = false, DepotGuid = own.Guid });
            Assert.Equal(new[] { own }, await ClsDepot.DepotInstance.ApplyAccessAsync(depots, limited));

            var all = await Logged(ENSource.Windows, new WebUserAcc { AllDepotsAccess = true, DepotGuid = own.Guid });
            Assert.Equal(2, (await ClsDepot.DepotInstance.ApplyAccessAsync(depots, all)).Count);

            // A client outside the accounting family gets no depots at all.
            var android = await Logged(ENSource.Android, new WebUserAcc { AllDepotsAccess = true });
            Assert.Null(await ClsDepot.DepotInstance.ApplyAccessAsync(depots, android));
        }

        /// <summary>A connection whose login the server accepted with this user access group.</summary>
        internal static Task<ClsConnectionData> Logged(ENSource source, WebUserAcc userAcc)
            => ClsConnectionData.FactoryAsync(new WebContextHolder(), Guid.NewGuid().ToString(), new LoginExtention(),
                new WebUserInformation { Source = source, UserAcc = userAcc, DepId = 1, UserId = 5 }, 7, "127.0.0.1", new WebUser { Id = 5 }, null);
    }
}
