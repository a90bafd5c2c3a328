/*
 * Builds a buy order with products A and B and has its comparer record A as already matched in
 * full. It then compares a depot receipt that carries the same products and quantities, and
 * expects no error. Order lines join the order before their product and quantity are set. The
 * comparer is built from the finished order before the receipt exists.
 */
using System;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting.DepotReceipt;
using EntityCache.Business.OrderDepot.OrderComparer;
using PacketParser.Entities;
using Xunit;

namespace EntityCache.Tests
{
    public class OrderComparerTests
    {
        /// <summary>
        /// A receipt note checked against its invoice: a product already matched in full while
        /// the note was built is still on the invoice.
        /// </summary>
        [Fact]
        public async Task MatchedProductIsNotReportedAbsentFromTheInvoice()
        {
            var cache = await LocalStore.OpenAsync();
            var order = new OrderBusiness(cache.ContextGuid) { FactorType = Document.Buy };
            var productA = Guid.NewGuid();
            var productB = Guid.NewGuid();
            // The invoice needs 2 of A and 3 of B; the receipt below carries the same amounts, so
            // the earlier match of A is the only difference between them.
            foreach (var (product, quantity) in new[] { (productA, 2m), (productB, 3m) })
            {
                var det = new OrderDetailBusiness(order.ContextGuid, order);
                await order.AddDetAsync(det, EnSystem.Client, reCalcAcc: false);
                await det.SetProductGuidAsync(product, EnSystem.Client);
                await det.SetQuantityAsync(EnSystem.Client, quantity);
            }
            var comparer = await OrderComparerWrapper.GetFactoryAsync(cache.ContextGuid, order);
            // Records all 2 units of A as matched, the state under test: A must still count as
            // present on the invoice.
            await comparer.AddOrUpdateAsync(EnSystem.Client, productA, 2);

            var receipt = new DepotReceiptBusiness(cache.ContextGuid);
            foreach (var (product, quantity) in new[] { (productA, 2m), (productB, 3m) })
            {
                var line = new DepotReceiptDetailBusiness(cache.ContextGuid, receipt);
                await line.SetProductGuidAsync(product, EnSystem.Client);
                await line.SetQuantityAsync(EnSystem.Client, quantity);
                // Each receipt line gets its product and quantity before it joins the receipt, the
                // reverse of the order lines above.
                await receipt.AddToDetailListAsync(line);
            }
            // Any report that A is absent from the invoice would come back as an error here.
            var ret = await comparer.CompareAsync(receipt);

            Assert.False(ret.HasError, ret.ToString());
        }
    }
}
