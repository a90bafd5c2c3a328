/*
 * Opens frmCouponFilter over a filter holding a date range and waits until the date menu is ticked
 * and the date control is visible. It then unticks the menu, presses the report button and waits
 * for OK. The dates must be hidden, and DateFrom and DateTo must both be null on the same filter
 * object the caller passed in.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.DiscountCoupon.Coupon;
using PacketParser.Filters.CouponDiscount;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The coupon report's filter window, opened over a filter the caller already holds.</summary>
    public class CouponFilterTests
    {
        [Fact]
        public void Unticking_the_date_in_the_menu_hides_the_dates_and_drops_them_from_the_filter()
        {
            var cache = Run(LocalStore.OpenAsync());
            var filter = new CouponFilter { DateFrom = new DateTime(2024, 3, 1), DateTo = new DateTime(2024, 3, 31) };
            using var window = new frmCouponFilter(cache.ContextGuid, filter, true);
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            // Reads a private instance field of the window by name and casts it to the requested
            // type.
            T Field<T>(string name) => (T)window.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(window);
            var dates = Field<Control>("ucDateNew1");
            var menu = Field<ToolStripMenuItem>("mnuDate");
            // Both start on because the filter passed in already holds dates.
            WaitFor(() => menu.Checked && dates.Visible);

            menu.PerformClick();
            // The report button is pressed only after the date control has hidden, so the filter
            // is built with the date menu already off.
            WaitFor(() => !dates.Visible, 2000);
            Field<FormCustom.UC.UcButtons>("btnReport").PerformClick();
            WaitFor(() => window.DialogResult == DialogResult.OK);

            Assert.False(menu.Checked);
            Assert.False(dates.Visible);
            Assert.Null(filter.DateFrom);
            Assert.Null(filter.DateTo);
        }
    }
}
