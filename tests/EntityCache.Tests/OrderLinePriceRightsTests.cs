using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    public class OrderLinePriceRightsTests
    {
        /// <summary>
        /// The invoice line window asks PriceEnableAsync before anyone has signed in on the
        /// context: with no cashier there are no rights, so the price is not editable.
        /// </summary>
        [Fact]
        public async Task PriceIsNotEditableWithoutASignedInCashier()
        {
            var cache = await LocalStore.OpenAsync();
            var order = new OrderBusiness(cache.ContextGuid) { FactorType = Document.SellOrder };
            var line = new OrderDetailBusiness(order.ContextGuid, order);

            Assert.False(await line.PriceEnableAsync());
        }

        /// <summary>A Poreseh line shows its price only to a user with SeeLastPrice; with no cashier signed in it is hidden.</summary>
        [Fact]
        public async Task PoresehPriceIsHiddenWithoutASignedInCashier()
        {
            var cache = await LocalStore.OpenAsync();
            var order = new OrderBusiness(cache.ContextGuid) { FactorType = Document.Poreseh };
            var line = new OrderDetailBusiness(order.ContextGuid, order);

            Assert.False(await line.GetPriceVisibleAsync());
        }
    }
}
