/*
 * Checks that cancelling the first tafsil list the picker opens also closes the picker. The test
 * hosts the picker in a plain form and sends it Alt+J through FormOnKeyDown. A timer then sets
 * Cancel on every visible FRMTafsil_Main, and the test waits up to ten seconds for the picker's
 * OnClosed.
 */
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.Hesab.Forms.Tafsil;
using AccountingUi.Hesab.Forms.UC.MoeinTafsilSelect;
using Xunit;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The account picker of a window (معین / تفصیلی طرف حساب) before any tafsil was chosen.</summary>
    public class TafsilPickerCancelTests
    {
        [Fact]
        public void Cancelling_the_first_tafsil_list_closes_the_picker()
        {
            var cache = Run(LocalStore.OpenAsync());
            using var host = new Form();
            var picker = new UCMoeinTafsilSelectorVertical();
            host.Controls.Add(picker);
            _ = host.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(host));
            host.Show();
            picker.SetContextGuid(cache.ContextGuid, null);
            var closed = 0;
            picker.OnClosed += (s, e) => closed++;

            var lists = 0;
            using var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (var list in Application.OpenForms.OfType<FRMTafsil_Main>().Where(f => f.Visible).ToList())
                {
                    lists++;
                    // A list still visible on the next tick would be counted again, so the count
                    // of one below also needs this Cancel to close the list.
                    list.DialogResult = DialogResult.Cancel;
                }
            };
            timer.Start();
            picker.FormOnKeyDown(new KeyEventArgs(Keys.J | Keys.Alt));
            WaitFor(() => closed > 0, 10000);

            // Exactly one list means the picker opened no second list after the first was
            // cancelled.
            Assert.Equal(1, lists);
            // OnClosed must fire once, not once per list or several times.
            Assert.Equal(1, closed);
        }
    }
}
