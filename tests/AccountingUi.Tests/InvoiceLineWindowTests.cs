/*
 * Opens the invoice line window over a sales line of quantity 2 at price 1000, types a visitor
 * percent, and checks the visitor's share in rials and in words. OpenLine builds the order and the
 * line, creates the window through its async factory and installs a WindowContext on it.
 * ContextRestore puts the earlier context back when it is disposed.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.factor;
using EntityCache.Business;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The invoice line window (FrmFactorDetail), as the invoice grid's edit opens it.</summary>
    public class InvoiceLineWindowTests
    {
        /// <summary>Puts the thread's context back, so no later test on this thread posts to the closed window.</summary>
        private sealed class ContextRestore : System.IDisposable
        {
            /// <summary>
            /// The context that was current before the window's context was installed.
            /// </summary>
            private readonly SynchronizationContext previous;
            public ContextRestore(SynchronizationContext previous) => this.previous = previous;
            public void Dispose() => SynchronizationContext.SetSynchronizationContext(previous);
        }

        private static T Find<T>(Control window, string name) where T : Control => (T)window.Controls.Find(name, true).Single();

        private static FrmFactorDetail OpenLine(string contextGuid, decimal quantity, decimal price)
        {
            // A sales invoice with a newly generated party Guid; the line created next belongs to
            // this order.
            var order = new OrderBusiness(contextGuid) { FactorType = Document.SalesInvoice, B1TafsilGuid = System.Guid.NewGuid() };
            var det = new OrderDetailBusiness(contextGuid, order);
            Run(det.SetQuantityAsync(EnSystem.Accounting, quantity));
            Run(det.SetPriceAsync(EnSystem.Accounting, price));
            var window = Run(FrmFactorDetail.CreateAsync(contextGuid, det, null, EnProductType.None));
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            return window;
        }

        [Fact]
        public void A_visitor_percent_typed_on_the_line_gives_his_share_in_rials_and_in_words()
        {
            var cache = Run(LocalStore.OpenAsync());
            // Captured before OpenLine replaces the context.
            var previous = SynchronizationContext.Current;
            using var window = OpenLine(cache.ContextGuid, 2, 1000);
            // Using declarations are disposed in reverse order, so the context is put back before
            // the window is disposed.
            using var restore = new ContextRestore(previous);
            var percent = Find<TextBox>(window, "TXTBazaryabPercent");
            window.Activate();
            percent.Focus();
            WaitFor(() => percent.Focused);

            // 10% of 2 × 1000 = 2000 is 200.
            percent.Text = "10";

            Assert.Equal("200", Find<Control>(window, "TXTBazaryabRial").Text);
            // In words, the share reads دویست (two hundred).
            Assert.Contains("دویست", Find<Label>(window, "LBLBazaryabHorofi").Text);
        }
    }
}
