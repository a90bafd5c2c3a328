/*
 * Builds a purchase invoice in memory with one line of 2 at 500 and a cash payment of 400, opens
 * the invoice window over it and checks the remaining-amount box. The window's private
 * load-finished TaskCompletionSource is read by reflection and awaited, so the box is read only
 * after the load has filled it.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using AccountingUi.factor;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom.CurrencyTextBox;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The invoice window (FRM_Factor) as it opens a saved purchase invoice.</summary>
    public class InvoiceRemainTests
    {
        [Fact]
        public void A_purchase_invoice_paid_in_part_shows_the_total_less_the_payment_as_remaining()
        {
            var cache = Run(LocalStore.OpenAsync());
            var order = new OrderBusiness(cache.ContextGuid) { FactorType = Document.فاکتور_خرید, TafsilGuid = Guid.NewGuid() };
            order.SetId2(1);
            var det = new OrderDetailBusiness(cache.ContextGuid, order);
            // The line is attached to the order before its quantity and price are set.
            Run(order.AddDetAsync(det, EnSystem.Accounting, reCalcAcc: false));
            Run(det.SetQuantityAsync(EnSystem.Accounting, 2));
            Run(det.SetPriceAsync(EnSystem.Accounting, 500));
            var pardakht = new PardakhtBusiness(cache.ContextGuid, order);
            var cash = new PardakhtNaghdBusiness(cache.ContextGuid);
            cash.SetPrice(EnSystem.Accounting, 400);
            // A single cash payment of 400 makes up the whole payment set on the order.
            pardakht.AddToDetList(cash, EnSystem.Accounting);
            order.SetPardakht(pardakht);

            using var window = new FRM_Factor(new CashierBusiness(cache.ContextGuid), cache.ContextGuid, order);
            var remain = (TextBoxFa)typeof(FRM_Factor).GetField("TXTMandeSum", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
            // The load fills the box, then marks itself finished: the test waits for that mark, not for any text in the box.
            var loaded = (TaskCompletionSource<bool>)typeof(FRM_Factor).GetField("loadInvokeFinished", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
            // The context goes in before Show so that the load's continuations run through this
            // window's messages.
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            // Run blocks until the load marks itself finished.
            Run(loaded.Task);

            // The total 2 × 500 = 1000, less the 400 paid, leaves 600.
            Assert.Equal(600, remain.Value);
        }
    }
}
