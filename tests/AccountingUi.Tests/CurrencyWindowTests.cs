/*
 * Checks that the currency edit window, opened over an in-memory row, gives that row back its name
 * and price when a save is refused because the name is empty and the window is then cancelled. The
 * test reaches the window's private controls by reflection, waits for the error box, closes it,
 * presses cancel and checks the row once the window is disposed.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Decimal;
using EntityCache.Business.Accounting;
using FormCustom;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The currency window the currency list opens over its row's own item.</summary>
    public class CurrencyWindowTests
    {
        [Fact]
        public void Cancel_after_a_refused_save_gives_the_row_back_its_saved_name_and_price()
        {
            var cache = Run(LocalStore.OpenAsync());
            var row = new DecimalBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), Name = "Dollar", Country = "USA", LastPrice = 500_000m, Status = true };
            using (var window = new frmDecimalNew(cache.ContextGuid, row))
            {
                // Reading Handle creates the window's handle before the context is installed, so
                // anything posted through WindowContext has a window to go to.
                _ = window.Handle;
                SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
                window.Show();
                // Private controls are read by field name; if a field is renamed, GetField returns
                // null and the test fails with a NullReferenceException.
                T Field<T>(string name) => (T)window.GetType().GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(window);
                var name = Field<TextBox>("txtName");
                // The window fills its boxes asynchronously, so the edits below wait until the
                // load has shown "Dollar" and cannot be overwritten by it.
                WaitFor(() => name.Text == "Dollar");
                name.Text = "";
                Field<FormCustom.CurrencyTextBox.TextBoxFa>("txtPrice").Value = 600_000m;

                Field<FormCustom.UC.UcButtons>("btn_sabt").PerformClick();
                // The visible error box shows that the save was refused; up to 10 seconds are
                // allowed for it.
                WaitFor(() => Application.OpenForms.OfType<FrmShowErrorMessage>().Any(f => f.Visible), 10000);
                Assert.NotEqual(DialogResult.OK, window.DialogResult);
                foreach (var box in Application.OpenForms.OfType<FrmShowErrorMessage>().ToList())
                    box.Close();
                Field<FormCustom.UC.UcButtons>("btn_cancel").PerformClick();
            }

            // This is checked after the using block, so the values are the ones left once cancel
            // has run and the window is disposed.
            Assert.Equal("Dollar", row.Name);
            Assert.Equal(500_000m, row.LastPrice);
        }
    }
}
