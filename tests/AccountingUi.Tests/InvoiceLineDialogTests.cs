/*
 * Drives three dialogs over one OrderDetailBusiness that has no order: the unit-price calculator,
 * the gold line calculation and the kiosk product dialog. Each test builds the line with a given
 * quantity and opens the dialog through Open, so the dialog's continuations post to its own
 * thread. It then sets a control's text or clicks a button and waits for the dialog's asynchronous
 * updates. Results are read from the dialog's controls and from the line itself.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Factor.Assistance;
using AccountingUi.Kiosk.DarkMode.Forms;
using EntityCache.Business;
using FormCustom.UC;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The dialogs that work on one invoice line: the unit-price calculator, the gold line's figures and the kiosk's product dialog.</summary>
    public class InvoiceLineDialogTests
    {
        /// <summary>
        /// Searches nested controls; Single throws unless exactly one control has the name.
        /// </summary>
        private static T Find<T>(Control window, string name) where T : Control => (T)window.Controls.Find(name, true).Single();

        /// <summary>
        /// Shows the window with its handlers' continuations (its load handler's too) sent to its own thread, whose messages
        /// the waits run: its controls' handles are made first, as making one installs Mono's context again.
        /// </summary>
        private static void Open(Form window)
        {
            // Recurses so that every nested control has its handle before the context is set.
            void MakeHandles(Control control)
            {
                _ = control.Handle;
                foreach (Control child in control.Controls) MakeHandles(child);
            }
            MakeHandles(window);
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
        }

        private static OrderDetailBusiness Line(string contextGuid, decimal quantity)
        {
            // The null order leaves the line standing on its own.
            var det = new OrderDetailBusiness(contextGuid, null);
            Run(det.SetQuantityAsync(EnSystem.Accounting, quantity));
            return det;
        }

        [Fact]
        public void The_unit_price_calculator_turns_a_typed_total_into_a_rounded_up_unit_price_and_the_excess_as_discount()
        {
            var cache = Run(LocalStore.OpenAsync());
            var det = Line(cache.ContextGuid, 3);
            using var window = new frmCalculateUnitPrice(cache.ContextGuid, det);
            Open(window);
            var unitPrice = Find<Label>(window, "lblUnitPrice");
            WaitFor(() => unitPrice.Text == "0");

            // 1000 / 3 = 333.33, rounded up to a unit price of 334; 334 × 3 = 1002, so the excess
            // 2 becomes the discount.
            Find<Control>(window, "txtTotalPrice").Text = "1000";
            WaitFor(() => unitPrice.Text == "334");
            Assert.Equal("334", unitPrice.Text);
            Assert.Equal("2", Find<Label>(window, "lblDiscount").Text);

            Find<UcButtons>(window, "btnSabt").PerformClick();
            WaitFor(() => window.DialogResult == DialogResult.OK);
            // After saving, the line holds price 334, discount 2 and row sum 1002 − 2 = 1000.
            Assert.Equal(334, det.Price);
            Assert.Equal(2, det.Discount);
            Assert.Equal(1000, det.RowSum);
        }

        [Fact]
        public void The_gold_line_window_shows_weight_times_price_per_gram_the_fee_and_profit_percents_and_the_total()
        {
            var cache = Run(LocalStore.OpenAsync());
            var det = Line(cache.ContextGuid, 1);
            // 2.5 grams at 1,000,000 per gram gives 2,500,000 before the fee and profit.
            det.DecimalQt = 2.5m;
            det.DecimalPrice = 1_000_000;
            Run(det.SetFeePriceAsync(EnSystem.Accounting, 250_000));
            // The fee 250,000 is 10% of 2,500,000, and 110,000 is 4% of 2,750,000 (the weight
            // total plus the fee); the total is 2,500,000 + 250,000 + 110,000 = 2,860,000.
            Run(det.SetProfitPrice(EnSystem.Accounting, 110_000));
            using var window = new frmDecimalOrderDetailCalculation(cache.ContextGuid, det);
            Open(window);
            var total = Find<TextBox>(window, "txtTotalPrice");
            // Waits until the load has filled in the total.
            WaitFor(() => total.Text != "0");

            Assert.Equal("2,500,000", Find<TextBox>(window, "txtTempTotalPrice1").Text);
            Assert.Equal("10", Find<TextBox>(window, "txtTempFeePercent").Text);
            Assert.Equal("4", Find<TextBox>(window, "txtTempProfitPercent").Text);
            Assert.Equal("2,860,000", total.Text);
        }

        [Fact]
        public void The_kiosk_product_dialogs_minus_button_takes_one_off_the_lines_quantity()
        {
            var cache = Run(LocalStore.OpenAsync());
            var det = Line(cache.ContextGuid, 2);
            using var window = new frmKioskProductDialog(cache.ContextGuid, det, 600, 0);
            Open(window);
            var panel = Find<AccountingUi.Kiosk.UC.UcKiosk_ProductDetail>(window, "ucProductDetail");
            // The minus button is the button with text "-" inside the panel's only inner Panel.
            var minus = panel.Controls.OfType<Panel>().Single().Controls.OfType<Button>().Single(b => b.Text == "-");
            // The dialog hooks the panel's buttons once its load has read the product: wait for that.
            var decrease = typeof(AccountingUi.Kiosk.UC.UcKiosk_ProductDetail).GetField("OnDecreaseProduct", BindingFlags.Instance | BindingFlags.NonPublic);
            // A click made before the handler is hooked would do nothing, so the test waits until
            // the private field is set.
            WaitFor(() => decrease.GetValue(panel) != null);

            minus.PerformClick();
            // The quantity goes from 2 to 1.
            WaitFor(() => det.Quantity == 1);
            Assert.Equal(1, det.Quantity);
        }
    }
}
