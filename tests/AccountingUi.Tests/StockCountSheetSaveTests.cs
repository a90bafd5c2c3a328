/*
 * Checks that saving a new stock-count sheet with nothing counted shows exactly one message box
 * and leaves the window open. Every 50 ms a WinForms timer records and closes each visible
 * FrmShowErrorMessage, so a shown box cannot block the test. The wait ends on either a box or the
 * window being disposed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Products.AnbarGardani.NewForms;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.UC;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The stock-taking sheet window (برگه انبارگردانی) and its save (ثبت).</summary>
    public class StockCountSheetSaveTests
    {
        [Fact]
        public void Saving_a_new_sheet_with_nothing_counted_says_so_and_keeps_the_sheet_open()
        {
            var cache = Run(LocalStore.OpenAsync());
            using var window = new frmAnbarGardaniDetailNew(cache.ContextGuid, new PrdAnbarGardaniBusiness(cache.ContextGuid), null, false);
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            // btnSabt is private, so reflection reads the save button from the window's instance
            // field.
            var save = (UcButtons)typeof(frmAnbarGardaniDetailNew).GetField("btnSabt", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);

            var boxes = new HashSet<Form>(); // a box closing may still show on the next tick
            using var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // ToList copies the open forms before any of them is closed, because closing
                // changes Application.OpenForms during the loop.
                foreach (var box in Application.OpenForms.OfType<FrmShowErrorMessage>().Where(f => f.Visible).ToList())
                {
                    boxes.Add(box);
                    box.Close();
                }
            };
            timer.Start();
            save.PerformClick();
            // A save that wrongly closes the window also ends the wait, and the asserts below then
            // fail on it.
            WaitFor(() => boxes.Count > 0 || window.IsDisposed);

            Assert.Single(boxes);
            Assert.False(window.IsDisposed);
            // The window must not report OK to its caller.
            Assert.NotEqual(DialogResult.OK, window.DialogResult);
        }
    }
}
