/*
 * Checks that description packets from the server are parsed and stored by the description
 * handler. The cache is connected first so its web service handlers exist. The connection to the
 * hub fails, but WebService.Desc is still set. The test builds read-response packets for one
 * WebDesc, feeds their bytes to Packet.ParsePacket as if they came from the server, and reads the
 * description back from the store.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser;
using PacketParser.Connection;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    public class ServerPushTests
    {
        [Fact]
        public async Task PushedDescriptionsAreSavedByTheirHandler()
        {
            var cache = await LocalStore.OpenAsync();
            // Connecting gives the cache its buffer and web service handlers; no hub answers on
            // this port, so only the connection itself fails.
            var config = new ClientConfig { Url = "http://127.0.0.1:9/HubCore", UserName = "user", Password = "pass" };
            // ignoreCashierGuidEmpty true lets the connect go ahead with no cashier signed in.
            await cache.ConnectAsync(EnConnectionType.SignalRCore, new List<ClientConfig> { config }, CancellationToken.None, ignoreCashierGuidEmpty: true);
            Assert.NotNull(cache.WebService.Desc);

            var pushed = new WebDesc { Description = "ارسال با پیک", Section = DescSection.SellFactor };
            // The response is a sequence of packets, and each one is parsed in turn.
            foreach (var packet in WebDesc.GenerateReadResponse(new[] { pushed }, 0))
                await Packet.ParsePacket(cache.Context, packet.ToBytes(), "server", new ConnectionData(CancellationToken.None, cache.Context), new StringBuilder());

            // The lookup uses the pushed item's own guid, so the handler must keep it when saving.
            var saved = await DescBusiness.GetAsync(cache.ContextGuid, pushed.Guid);
            Assert.Equal("ارسال با پیک", saved?.Description);
            Assert.Equal(DescSection.SellFactor, saved.Section);
        }
    }
}
