/*
 * Opens frmHavaleRealAmount with a starting balance of 2500000 and waits for that value to appear.
 * It then sets the amount to 0, picks the third side entry and presses insert. The dialog must
 * return OK with RealAccount at 0 rather than the earlier balance.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Khazane;
using FormCustom.CurrencyTextBox;
using FormCustom.UC;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The bank transfer's real-balance dialog, which hands the balance the user confirms back to the transfer.</summary>
    public class BankRealBalanceTests
    {
        [Fact]
        public void A_settled_balance_confirmed_with_no_amount_replaces_the_earlier_balance_with_zero()
        {
            var cache = Run(LocalStore.OpenAsync());
            using var form = new frmHavaleRealAmount(cache.ContextGuid, Guid.NewGuid(), 2500000, DateTime.Now);
            _ = form.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(form));
            form.Show();
            var amount = form.Controls.Find("txtRealAccount", true).OfType<TextBoxFa>().Single();
            var side = form.Controls.Find("cmbBankType", true).OfType<ComboBox>().Single();
            // The amount box first shows the balance passed to the constructor.
            WaitFor(() => amount.Value == 2500000);

            amount.Value = 0;
            // Index 2 is the third entry of cmbBankType, the side the test name calls settled.
            side.SelectedIndex = 2;
            form.Controls.Find("BTNInsert", true).OfType<UcButtons>().Single().PerformClick();

            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal(0, form.RealAccount);
        }
    }
}
