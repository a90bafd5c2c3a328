/*
 * Checks that answering No to the lead window's save question leaves the window open. The test
 * shows the window with its own context and starts a timer that answers the question. It then
 * clicks save and waits until the save is over before asserting.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using AccountingUi.SarNakh;
using EntityCache.Business.Global.Tasks;
using FormCustom;
using FormCustom.UC;
using PacketParser.Entities;
using Xunit;
using static AccountingUi.Tests.PersonWindowTests;
using static AccountingUi.Tests.WindowWaits;

namespace AccountingUi.Tests
{
    /// <summary>The lead window's save when the user answers its question No.</summary>
    public class LeadSaveAnswerTests
    {
        [Fact]
        public void Answering_No_to_applying_an_edited_lead_keeps_the_lead_window_open()
        {
            var cache = Run(LocalStore.OpenAsync());
            // An existing lead as the leads list hands it to the window.
            var lead = new SarNakhBusiness(cache.ContextGuid) { Guid = Guid.NewGuid(), FullName = "علی رضایی", Status = true, ChangeStatus = EntityChangeSt.Edited };

            using var window = new frmSarNakh(cache.ContextGuid, lead);
            _ = window.Handle;
            SynchronizationContext.SetSynchronizationContext(new WindowContext(window));
            window.Show();
            // Field, from PersonWindowTests, reads the private save button.
            var save = Field<UcButtons>(window, "btnSabt");

            var answered = false;
            // The ticks run on the window's thread while the question is up, so the answer comes
            // from inside whatever loop shows the box.
            using var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Only boxes owned by this window count. ToList copies them first, because the
                // click closes the box and changes OpenForms while it is being read.
                foreach (var box in Application.OpenForms.OfType<FrmShowErrorMessage>().Where(f => f.Visible && f.Owner == window).ToList())
                {
                    answered = true;
                    ((Button)box.CancelButton).PerformClick();
                }
            };
            timer.Start();
            save.PerformClick();
            // Save enabled again means the save has finished, and a disposed window means it
            // closed. The wait gives up after 10000 ms.
            WaitFor(() => answered && (save.Enabled || window.IsDisposed), 10000);

            Assert.True(answered);
            Assert.NotEqual(DialogResult.OK, window.DialogResult);
            Assert.False(window.IsDisposed);
        }
    }
}
