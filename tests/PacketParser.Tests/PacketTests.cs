/*
 * Checks the round trip through Packet.ParsePacket. A packet built by an entity's static Generate
 * method is turned into bytes, parsed against a WebContextHolder, and handed to the receiver for
 * that entity type. The test records what that receiver's OnReadRequest, OnReadResponse or OnSync
 * handler gets. Each test gets its holder under a new GUID name. The failure tests check that
 * empty, malformed or cancelled input comes back with HasError and reaches no handler. The
 * read-response tests parse every packet a Generate method returns, in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using PacketParser.EventArgs;
using Xunit;

namespace PacketParser.Tests
{
    /// <summary>
    /// A packet built by a receiver travels as bytes and is handed, on the other side, to the
    /// receiver of its type in the context, which raises the matching event.
    /// </summary>
    public class PacketTests
    {
        /// <summary>
        /// The ConnectionData carries a token that is never cancelled and the same holder, so
        /// parsing is not stopped early and reaches the handlers attached to that holder.
        /// </summary>
        private static (WebContextHolder, ConnectionData) NewContext()
        {
            var context = WebContextHolder.GetWebContextHolder(Guid.NewGuid().ToString());
            return (context, new ConnectionData(CancellationToken.None, context));
        }

        [Fact]
        public async Task ReadRequestReachesTheReceiverOfItsType()
        {
            var (context, connection) = NewContext();
            var modified = new DateTime(2026, 3, 1, 10, 30, 0);
            NewsReadEventArgs received = null;
            context.WebNews.OnReadRequest += (sender, e) => { received = e; return Task.CompletedTask; };

            // The request goes through as the bytes from ToBytes. The connection id given to
            // ParsePacket is what the handler sees as ConnectionUniqueId.
            var bytes = WebNews.GenerateReadRequest(modified).ToBytes();
            var result = await Packet.ParsePacket(context, bytes, "client-1", connection, new StringBuilder());

            Assert.False(result.HasError);
            Assert.NotNull(received);
            Assert.Equal(modified, received.Modified);
            Assert.Equal("client-1", received.ConnectionUniqueId);
        }

        [Fact]
        public async Task EmptyOrBrokenBytesAreReportedNotDispatched()
        {
            var (context, connection) = NewContext();
            var raised = false;
            context.WebNews.OnReadRequest += (sender, e) => { raised = true; return Task.CompletedTask; };

            // Empty input and text that is not complete JSON both come back as errors, and the
            // flag shows that neither reached the handler.
            var empty = await Packet.ParsePacket(context, new byte[0], "c", connection, new StringBuilder());
            var broken = await Packet.ParsePacket(context, Encoding.UTF8.GetBytes("{not json"), "c", connection, new StringBuilder());

            Assert.True(empty.HasError);
            Assert.True(broken.HasError);
            Assert.False(raised);
        }

        [Fact]
        public async Task CancelledConnectionStopsBeforeTheReceiver()
        {
            var context = WebContextHolder.GetWebContextHolder(Guid.NewGuid().ToString());
            // A token created already cancelled makes ParsePacket return an error before it hands
            // the valid request to the receiver.
            var connection = new ConnectionData(new CancellationToken(true), context);
            var raised = false;
            context.WebNews.OnReadRequest += (sender, e) => { raised = true; return Task.CompletedTask; };

            var result = await Packet.ParsePacket(context, WebNews.GenerateReadRequest(DateTime.Now).ToBytes(), "c", connection, new StringBuilder());

            Assert.True(result.HasError);
            Assert.False(raised);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public async Task ReadResponseCarriesTheRecordsToReadResponseOrSync(bool isSync)
        {
            var (context, connection) = NewContext();
            ConnectionEventArgs<WebNews> read = null, synced = null;
            context.WebNews.OnReadResponse += (sender, e) => { read = e; return Task.CompletedTask; };
            context.WebNews.OnSync += (sender, e) => { synced = e; return Task.CompletedTask; };
            var news = new[] { new WebNews { Title = "first" }, new WebNews { Title = "second" } };

            // The isSync flag decides whether OnSync or OnReadResponse gets the records, and the
            // other handler must stay null.
            foreach (var packet in WebNews.GenerateReadResponse(news, isSync))
                await Packet.ParsePacket(context, packet.ToBytes(), "c", connection, new StringBuilder());

            var got = isSync ? synced : read;
            Assert.Null(isSync ? read : synced);
            Assert.Equal(new[] { "first", "second" }, got.ConnectionData.Select(n => n.Title));
            // The titles and the first Guid match the objects that were sent, in the order they
            // were given.
            Assert.Equal(news[0].Guid, got.ConnectionData[0].Guid);
        }

        [Fact]
        public async Task UnsyncedLeaveReadResponseReachesReadResponse()
        {
            var (context, connection) = NewContext();
            ConnectionEventArgs<WebAttPersonLeave> read = null;
            context.AttPersonLeave.OnReadResponse += (sender, e) => { read = e; return Task.CompletedTask; };
            var leave = new WebAttPersonLeave { Guid = Guid.NewGuid(), PersonName = "Sara" };

            // With the sync flag false, the leave records go to OnReadResponse.
            foreach (var packet in WebAttPersonLeave.GenerateReadResponse(new[] { leave }, false))
                await Packet.ParsePacket(context, packet.ToBytes(), "c", connection, new StringBuilder());

            Assert.NotNull(read);
            Assert.Equal(leave.Guid, read.ConnectionData.Single().Guid);
        }

        [Fact]
        public async Task TaxReadResponseNotFlaggedAsSyncReachesReadResponse()
        {
            var (context, connection) = NewContext();
            ConnectionEventArgs<WebTax> read = null;
            context.Tax.OnReadResponse += (sender, e) => { read = e; return Task.CompletedTask; };

            // With the sync flag false, the tax record goes to OnReadResponse with its name
            // unchanged.
            foreach (var packet in WebTax.GenerateReadResponse(new[] { new WebTax { Name = "VAT" } }, false, 0))
                await Packet.ParsePacket(context, packet.ToBytes(), "c", connection, new StringBuilder());

            Assert.NotNull(read);
            Assert.Equal("VAT", read.ConnectionData.Single().Name);
        }

        [Fact]
        public async Task ProductReadRequestCarriesTheProductsAsked()
        {
            var (context, connection) = NewContext();
            ConnectionEventArgs<ProductReadEventArgs> received = null;
            context.WebProduct.OnReadRequest += (sender, e) => { received = e; return Task.CompletedTask; };
            var product = Guid.NewGuid();

            // The request carries a list of product Guids, and the handler receives them as
            // ProductGuids inside a single event-args item.
            var bytes = WebProduct.GenerateReadRequest(new List<Guid> { product }).ToBytes();
            await Packet.ParsePacket(context, bytes, "c", connection, new StringBuilder());

            Assert.Equal(new[] { product }, received.ConnectionData.Single().ProductGuids);
        }
    }
}
