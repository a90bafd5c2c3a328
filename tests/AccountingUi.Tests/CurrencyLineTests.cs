using System;
using System.Threading;
using AccountingUi.Decimal;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The foreign-currency line dialog that the invoice opens for a line already holding an amount.</summary>
    public class CurrencyLineTests
    {
        [Fact]
        public void A_line_of_two_and_a_half_shows_its_amount_unrounded_for_the_user_to_confirm()
        {
            var cache = Run(LocalStore.OpenAsync());
            using var window = new frmDecimalSelectNew(cache.ContextGuid, Guid.NewGuid(), 2.5m, 500_000);
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            var count = window.Controls.Find("txtCount", true)[0];
            WaitFor(() => count.Text != "");

            // The dialog's OK reads this box back into Quantity.
            Assert.Equal(2.5m, PacketParser.Utilities.ParseToDecimal(count.Text));
        }
    }
}
