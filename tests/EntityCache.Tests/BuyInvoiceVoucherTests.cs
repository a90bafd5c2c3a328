/*
 * Builds a purchase order with one line in memory and generates its permanent voucher lines.
 * Debits and credits must each total the line's value plus its added cost, once.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.OrderDepot.OrderSanad;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    public class BuyInvoiceVoucherTests
    {
        /// <summary>
        /// A purchase invoice whose line carries an added cost: the voucher lines built for it
        /// debit as much as they credit.
        /// </summary>
        [Fact]
        public async Task AddedCostIsDebitedOnce()
        {
            var cache = await LocalStore.OpenAsync();
            var order = new OrderBusiness(cache.ContextGuid) { FactorType = Document.Buy };
            order.SetId2(1);
            var det = new OrderDetailBusiness(order.ContextGuid, order);
            // The line is attached before quantity and price are set, and reCalcAcc is false.
            await order.AddDetAsync(det, EnSystem.Client, reCalcAcc: false);
            await det.SetQuantityAsync(EnSystem.Client, 2);
            await det.SetPriceAsync(EnSystem.Client, 500);
            // The cost is set straight on the property after the price. 2 × 500 = 1,000, plus 50
            // gives 1,050. Counting the cost twice would give 1,100 on the debit side.
            det.Hazine1Price = 50;

            // The generator reads the order object directly, and nothing is saved first.
            var list = await new OrderSanadGeneratorPermanent().GetSanadCoverListAsync(order, EnSystem.Client, CancellationToken.None, "");

            Assert.Equal(1050, list.Sum(q => q.Debit));
            Assert.Equal(1050, list.Sum(q => q.Credit));
        }
    }
}
