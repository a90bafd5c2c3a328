using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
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
            var port = FreePort();
            var link = Link(port, depId: 3, hashId: 4242);

            Assert.Equal($"http://127.0.0.1:{port}/wp-json/wc/v3/", link.FullUrl);
            Assert.Same(link, await link.GetWooInstance2Async(link.Connection, link.Dal));
            // The delete retries once, then gives the network error to its caller; the read reports it in its result.
            await Assert.ThrowsAsync<WebException>(() => link.Instance().Attribute_Delete(link, 7, default));
            // The read reports it in its result, and the code takes the shop for unreachable: the client's link is closed.
            var read = await link.Instance().Attribute_Get(link, 7, default);
            Assert.True(read.HasError);
            Assert.Contains("Unable to connect to the remote server", read.ErrorMessage);
            Assert.True(link.Connection.IsDisposed);
            Assert.Null(link.Instance());
            link.Dispose();
            Assert.True(link.IsDisposed);
        }

        [Fact]
        public async Task ShopAnswerIsReadAndItsErrorReported()
        {
            // The test plays the shop on loopback: attribute 7 exists, anything else is the shop's "invalid id" error
            // (the link's own start-up lookup of its unit attribute gets that too).
            var port = FreePort();
            using var shop = new HttpListener();
            shop.Prefixes.Add($"http://127.0.0.1:{port}/");
            shop.Start();
            _ = Task.Run(async () =>
            {
                while (shop.IsListening)
                {
                    var ctx = await shop.GetContextAsync();
                    var known = ctx.Request.Url.AbsolutePath.EndsWith("/wp-json/wc/v3/products/attributes/7") && ctx.Request.QueryString["consumer_key"] == "ck";
                    ctx.Response.StatusCode = known ? 200 : 404;
                    var body = Encoding.UTF8.GetBytes(known ? "{\"id\":7,\"name\":\"واحد\",\"slug\":\"units\"}"
                        : "{\"code\":\"woocommerce_rest_invalid_id\",\"message\":\"Invalid ID.\",\"data\":{\"status\":404}}");
                    await ctx.Response.OutputStream.WriteAsync(body);
                    ctx.Response.Close();
                }
            });
            var link = Link(port, depId: 11, hashId: 4343);

            var found = await link.Instance().Attribute_Get(link, 7, default);
            var missing = await link.Instance().Attribute_Get(link, 8, default);

            Assert.False(found.HasError);
            Assert.Equal("units", found.value.slug);
            Assert.True(missing.HasError);
            Assert.Contains("woocommerce_rest_invalid_id", missing.ErrorMessage);
            link.Dispose();
        }

        [Fact]
        public async Task ChangedGroupSlugIsSentAndAClashInTheShopGetsANumber()
        {
            // The test plays the shop on loopback: the category slug "new-group" is taken, any other is free.
            var port = FreePort();
            using var shop = new HttpListener();
            shop.Prefixes.Add($"http://127.0.0.1:{port}/");
            shop.Start();
            _ = Task.Run(async () =>
            {
                while (shop.IsListening)
                {
                    var ctx = await shop.GetContextAsync();
                    var taken = ctx.Request.Url.AbsolutePath.EndsWith("/products/categories") && ctx.Request.QueryString["slug"] == "new-group";
                    await ctx.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(taken ? "[{\"id\":3,\"slug\":\"new-group\"}]" : "[]"));
                    ctx.Response.Close();
                }
            });
            var link = Link(port, depId: 13, hashId: 4545);
            var group = new WebPrdGroup { Guid = Guid.NewGuid(), Name = "Group", Slug = "new-group" };
            var process = new SharedWpApi.ChangeProcess.WooSyncProductGroupProcess(link, group, 0, 0, new WooSyncProductGroupSettings());

            var category = new WooCommerceNET.WooCommerce.v3.ProductCategory { id = 9, name = "Group", slug = "old-group" };
            var processed = await process.ProcessAsync(new StringBuilder(), category, null, null, default);

            Assert.False(processed.HasError);
            Assert.Equal("new-group-1", processed.value.slug);
            link.Dispose();
        }

        [Fact]
        public async Task VariationListTheShopRefusesOnEveryTryIsReportedAsAnError()
        {
            // The test plays the shop on loopback: it answers every request with its "invalid id" error.
            var port = FreePort();
            using var shop = new HttpListener();
            shop.Prefixes.Add($"http://127.0.0.1:{port}/");
            shop.Start();
            _ = Task.Run(async () =>
            {
                while (shop.IsListening)
                {
                    var ctx = await shop.GetContextAsync();
                    ctx.Response.StatusCode = 404;
                    await ctx.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes("{\"code\":\"woocommerce_rest_product_invalid_id\",\"message\":\"Invalid ID.\",\"data\":{\"status\":404}}"));
                    ctx.Response.Close();
                }
            });
            var link = Link(port, depId: 14, hashId: 4646);

            var variations = await link.Instance().Product_Variations_GetAll(link, 31, default);

            Assert.True(variations.HasError);
            Assert.Null(variations.value);
            link.Dispose();
        }

        [Fact]
        public async Task CustomerImportFromAnUnreachableShopReportsTheShopsErrorAndGoesNoFurther()
        {
            // The pending activation of a shop customer (WooPendingRequests.ImportCustomerFromWordPress): the shop's
            // customer is read first; unreachable, the import stops with that error before any accounting record.
            var link = Link(FreePort(), depId: 12, hashId: 4444);
            var sb = new StringBuilder();

            var imported = await WooPendingRequests.ImportCustomerFromWordPress("pending", link, 21, sb, default, scapeWpSemaphore: true);

            Assert.True(imported.HasError);
            Assert.Equal(Guid.Empty, imported.value);
            Assert.Contains("Unable to connect to the remote server", imported.ErrorMessage);
            Assert.DoesNotContain("NullReference", imported.ErrorMessage);
            link.Dispose();
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>A shop link for a client connection whose user's shop is at this machine's port.</summary>
        private static WooInstance Link(int port, short depId, long hashId)
        {
            var user = new WebUser { Id = 5, WordPressBasicSettings = new WordPressBasicSettings { HostUrl = $"http://127.0.0.1:{port}", Ck = "ck", Cs = "cs" } };
            var connection = new ClsConnectionData(user, null) { UserAccGuid = Guid.NewGuid(), DepId = depId, HashId = hashId };
            return new WooInstance(connection, DataLayer(new OneUser(user)));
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
