/*
 * Saves serials for two different products, removes by the first product's guid, and checks that
 * only that product's serial leaves the database.
 */
using System;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    /// <summary>
    /// Removing every serial of one product from the local store.
    /// </summary>
    public class PrdSerialRemoveTests
    {
        [Fact]
        public async Task TheSerialsOfAProductAreRemoved()
        {
            var cache = await LocalStore.OpenAsync();
            Guid product = Guid.NewGuid(), other = Guid.NewGuid();
            var serial = new PrdSerialBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Serial = "SN-1001", ProductGuid = product };
            var kept = new PrdSerialBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Serial = "SN-2001", ProductGuid = other };
            // sendToServer false keeps both saves local, since the store has no server connection.
            Assert.False((await serial.SaveAsync(EnSystem.Accounting, sendToServer: false)).HasError);
            Assert.False((await kept.SaveAsync(EnSystem.Accounting, sendToServer: false)).HasError);

            // tryCount 0 is passed as given; the outcome is judged only by the reads below.
            var res = await PrdSerialBusiness.RemoveByPrdGuidAsync(cache.ContextGuid, product, tryCount: 0);

            Assert.False(res.HasError, res.GetErrorMessage());
            Assert.Null(await PrdSerialBusiness.GetFromDatabaseAsync(cache.ContextGuid, serial.Guid));
            // The other product's serial must survive, which shows the removal is filtered by
            // product and does not clear the table.
            Assert.NotNull(await PrdSerialBusiness.GetFromDatabaseAsync(cache.ContextGuid, kept.Guid));
        }
    }
}
