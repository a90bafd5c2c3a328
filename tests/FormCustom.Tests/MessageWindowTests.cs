/*
 * Shows FrmShowErrorMessage through CacheBaseForm.ShowReturnedSavedFuncInfoAsync with one error,
 * presses its accept button and then its cancel button, and pumps messages until the returned task
 * completes. One host is used for both rounds, so the first window must be hidden before Single
 * looks for the second.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Cache;
using PacketParser.BusinessLayer;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>FrmShowErrorMessage as AggregatorExtention shows it: modeless over a form, its answer awaited.</summary>
    public class MessageWindowTests
    {
        private static Task<DialogResult> ShowOver(CacheBaseForm host, out FrmShowErrorMessage dialog)
        {
            var info = new ReturnedSaveFuncInfo();
            info.AddError("خطا در ثبت");
            var answer = host.ShowReturnedSavedFuncInfoAsync(info);
            // Single throws if no message window is visible or more than one is.
            dialog = Application.OpenForms.OfType<FrmShowErrorMessage>().Single(f => f.Visible);
            return answer;
        }

        private static void PumpUntil(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            // The test thread is the UI thread, so the window's queued work runs only while
            // DoEvents pumps; the 5-second cap ends the loop even if no answer comes.
            while (!done() && watch.ElapsedMilliseconds < 5000)
                Application.DoEvents();
        }

        [Fact]
        public void A_modeless_message_closes_on_its_button_or_on_Escape_and_hands_on_the_answer()
        {
            using var host = new CacheBaseForm("message-test");
            host.Show();

            var answer = ShowOver(host, out var dialog);
            ((Button)dialog.AcceptButton).PerformClick();
            PumpUntil(() => answer.IsCompleted);
            Assert.True(answer.IsCompleted);
            Assert.Equal(DialogResult.OK, answer.Result);
            Assert.False(dialog.Visible);

            // Escape presses the cancel button; a message with only OK answers OK.
            answer = ShowOver(host, out dialog);
            ((Button)dialog.CancelButton).PerformClick();
            PumpUntil(() => answer.IsCompleted);
            Assert.Equal(DialogResult.OK, answer.Result);
            // After the second answer, no message window is left open, whether hidden or not.
            Assert.Empty(Application.OpenForms.OfType<FrmShowErrorMessage>());
            host.Close();
        }
    }
}
