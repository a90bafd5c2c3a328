/*
 * Saves one serial for a product and checks that it is found both by a product filter and by its
 * serial text, carrying the product guid.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Filters;
using Xunit;

namespace EntityCache.Tests
{
    public class SerialProductLinkTests
    {
        [Fact]
        public async Task SavedSerialIsFoundByItsProduct()
        {
            var cache = await LocalStore.OpenAsync();
            var product = Guid.NewGuid();
            var serial = new PrdSerialBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Serial = "SN-2001", ProductGuid = product };

            // sendToServer false keeps the save in the local store.
            var saved = await serial.SaveAsync(EnSystem.Accounting, sendToServer: false);

            Assert.False(saved.HasError, saved.GetErrorMessage());
            // The filter sets only ProductGuid, so the result must be exactly this one serial.
            var found = await PrdSerialBusiness.GetAllAsync(cache.ContextGuid, new ProductSerialFilter { ProductGuid = product }, default);
            Assert.Equal(new[] { serial.Guid }, found.Select(p => p.Guid));
            Assert.Equal(product, (await PrdSerialBusiness.GetAsync(cache.ContextGuid, "SN-2001")).ProductGuid);
        }
    }
}
