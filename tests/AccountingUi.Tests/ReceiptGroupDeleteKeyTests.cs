/*
 * Checks that pressing Delete while the deposit box of the group receipt window has the focus
 * opens no prompt. The window is shown over one receipt item and the deposit box is focused. A
 * timer then counts each new visible form and answers it with No, and the key is delivered to the
 * window's OnKeyDown by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Resid;
using EntityCache.Business.Accounting;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The group receipt window (رسید) opened on one item, while its deposit is being typed.</summary>
    public class ReceiptGroupDeleteKeyTests
    {
        [Fact]
        public void Delete_pressed_in_the_deposit_box_asks_to_delete_no_receipt()
        {
            var cache = Run(LocalStore.OpenAsync());
            // One receipt item with a price of 1000; the grid is awaited until it shows that one
            // row.
            var items = new List<ResidBusiness> { new ResidBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), ID2 = 1, Price = 1000 } };
            using var window = new frmResidGroupNew(cache.ContextGuid, items, null);
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            var grid = window.Controls.Find("DGrid", true).OfType<DataGridView>().Single();
            WaitFor(() => grid.RowCount == 1);
            var deposit = window.Controls.Find("TXTBayane", true).OfType<TextBox>().Single();
            deposit.Focus();
            WaitFor(() => deposit.Focused);

            // The forms open before the key is pressed are listed, so only forms opened afterwards
            // count as prompts.
            var before = Application.OpenForms.Cast<Form>().ToList();
            var prompts = 0;
            using var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (var box in Application.OpenForms.Cast<Form>().Where(f => !before.Contains(f) && f.Visible).ToList())
                {
                    prompts++;
                    // Answering No closes any prompt as a refusal, so nothing is deleted even if a
                    // prompt appears.
                    box.DialogResult = DialogResult.No;
                }
            };
            timer.Start();
            // With KeyPreview on, the key pressed in the deposit box reaches the window's KeyDown first.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(window, new object[] { new KeyEventArgs(Keys.Delete) });
            // Gives a prompt up to 2000 ms to appear before the assertion requires that none did.
            WaitFor(() => prompts > 0, 2000);

            Assert.Equal(0, prompts);
            // The focus must still be in the deposit box afterwards.
            Assert.True(deposit.Focused);
        }
    }
}
