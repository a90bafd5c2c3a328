using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.WordPress;
using Server.Core;
using Server.Core.Connection;
using SharedWpApi;
using Xunit;

namespace ServerHub.Tests
{
    /// <summary>
    /// The web-shop sync (044 SharedWpApi) with the shop unreachable: a link is made for a client connection from the
    /// user's shop settings, a call to the shop runs the code's own retry and fails as an unreachable shop does.
    /// </summary>
    public class ShopSyncTests
    {
        [Fact]
        public async Task ShopCallFailsAsAnUnreachableShopAfterItsRetry()
        {
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            var port = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            var user = new WebUser { Id = 5, WordPressBasicSettings = new WordPressBasicSettings { HostUrl = $"http://127.0.0.1:{port}", Ck = "ck", Cs = "cs" } };
            var connection = new ClsConnectionData(user, null) { UserAccGuid = Guid.NewGuid(), DepId = 3, HashId = 4242 };

            var link = new WooInstance(connection, DataLayer(new OneUser(user)));

            Assert.Equal($"http://127.0.0.1:{port}/wp-json/wc/v3/", link.FullUrl);
            Assert.Same(link, await link.GetWooInstance2Async(connection, link.Dal));
            await Assert.ThrowsAsync<WebException>(() => link.Instance().Attribute_Delete(link, 7, default));
            link.Dispose();
            Assert.True(link.IsDisposed);
            Assert.NotSame(link, await link.GetWooInstance2Async(connection, link.Dal));
        }

        /// <summary>The data layer with this user's reads and BridaDor's departments; the rest is not reached.</summary>
        private static AggregateDal DataLayer(IDalUser user)
        {
            var ctor = typeof(AggregateDal).GetConstructors().Single();
            return (AggregateDal)ctor.Invoke(ctor.GetParameters().Select(p => p.Name switch
            {
                "user" => user,
                "department" => (object)BridaDor.bussiness.ClsDepartment.DepartmentInstance,
                _ => null
            }).ToArray());
        }

        private class OneUser : IDalUser
        {
            private readonly WebUser _user;
            public OneUser(WebUser user) => _user = user;
            public Task<WebUser> LoadDataAsync(int userId) => Task.FromResult(userId == _user.Id ? _user : null);
            public Task<ReturnedSaveFuncInfo> SaveAsync(short DepId, WebUser user, string callerInfo) => throw new NotSupportedException();
            public Task<WebUser> LoadDataAsync(string Username, string Password) => throw new NotSupportedException();
            public Task<IEnumerable<WebUser>> GetAllAsync(ENSource source) => throw new NotSupportedException();
            public Task<ReturnedSaveFuncInfo> SetAndroidImeAsync(int Id, long AndroidIme) => throw new NotSupportedException();
            public Task<ReturnedSaveFuncInfo> SetDBGuidAsync(int Id, Guid guid) => throw new NotSupportedException();
            public Task<ReturnedSaveFuncInfo> SetPcSerialAsync(short id, string cpuSerial) => throw new NotSupportedException();
            public Task<ReturnedSaveFuncInfo> SetLastLoginAsync(int id, DateTime now) => throw new NotSupportedException();
            public Task<WebUser> LoadDataByTaxClientIdAsync(string taxClientId) => throw new NotSupportedException();
            public Task<WebUser> GetByUserOfDepartmentAsync(int depId, ENSource source) => throw new NotSupportedException();
        }
    }
}
