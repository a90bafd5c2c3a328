/*
 * Tests for the tafsil group window on a group object that the test owns. Open builds the window,
 * creates its handle, sets a WindowContext for it and shows it, the order each test needs. The
 * first test clears the sales moein account and cancels, and expects the group to get its original
 * Guid back. The second enters a code range whose minimum equals its maximum and saves. It expects
 * one message box owned by the window, the window still visible and nothing stored under the
 * group's Guid.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Hesab.Forms.TafsilGroup;
using EntityCache.Business.Accounting;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The detail-account group window (گروه تفصیلی) on a group of the caller's.</summary>
    public class TafsilGroupWindowTests
    {
        private static T Box<T>(Form form, string name) where T : Control => form.Controls.Find(name, true).OfType<T>().Single();

        private static frmTafsilGroupNew Open(string contextGuid, TafsilGroupBusiness group)
        {
            // The caller owns the returned window and disposes of it with using.
            var form = new frmTafsilGroupNew(contextGuid, group);
            _ = form.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(form));
            form.Show();
            return form;
        }

        [Fact]
        public void Cancelling_the_window_gives_the_group_back_the_sales_account_the_user_cleared()
        {
            var cache = Run(LocalStore.OpenAsync());
            var sell = Guid.NewGuid();
            var group = new TafsilGroupBusiness(cache.ContextGuid) { Name = "اشخاص", CodeMin = 100, CodeMax = 199, MoeinSellGuid = sell };
            using var form = Open(cache.ContextGuid, group);

            Box<Button>(form, "BTNMoein_Sell_Delete").PerformClick();
            // Clearing the account writes Guid.Empty straight into the caller's group, so
            // cancelling has to undo a change that has already been made.
            Assert.Equal(Guid.Empty, group.MoeinSellGuid);
            Box<FormCustom.UC.UcButtons>(form, "btn_cancel").PerformClick();
            // Cancel must close and dispose of the window, and the restored Guid is read after
            // that.
            WaitFor(() => form.IsDisposed);

            Assert.Equal(sell, group.MoeinSellGuid);
        }

        [Fact]
        public void A_code_range_the_window_refuses_is_not_saved()
        {
            var cache = Run(LocalStore.OpenAsync());
            var group = new TafsilGroupBusiness(cache.ContextGuid);
            using var form = Open(cache.ContextGuid, group);
            Box<TextBox>(form, "TXTName").Text = "بانک ها";
            Box<TextBox>(form, "TXTMinCode").Text = "1000";
            // A minimum of 1000 and a maximum of 1000 make a range of one code, which the window
            // refuses.
            Box<TextBox>(form, "TXTMaxCode").Text = "1000";

            var shown = 0;
            using var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Only boxes owned by this form are counted and closed, so message boxes from
                // other windows do not change the count.
                foreach (var box in Application.OpenForms.OfType<FormCustom.FrmShowErrorMessage>().Where(f => f.Visible && f.Owner == form).ToList())
                {
                    shown++;
                    box.Close();
                }
            };
            timer.Start();
            Box<FormCustom.UC.UcButtons>(form, "btn_sabt").PerformClick();
            // The wait allows up to 10000 ms.
            WaitFor(() => shown > 0, 10000);

            Assert.Equal(1, shown);
            Assert.True(form.Visible);
            // The group's Guid must not be found in the store after the refused save.
            Assert.Null(Run(TafsilGroupBusiness.GetAsync(cache.ContextGuid, group.Guid)));
        }
    }
}
