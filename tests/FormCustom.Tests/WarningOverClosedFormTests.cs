/*
 * Asks CacheBaseForm.ShowWarningAsync for a warning, disposes the host at once, then pumps
 * messages until the answer completes, and expects Cancel. The host is not in a using block,
 * because its early Dispose is the step under test.
 */
using System.Diagnostics;
using System.Windows.Forms;
using FormCustom.Cache;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>A warning asked for over a form that closes before the warning could be shown.</summary>
    public class WarningOverClosedFormTests
    {
        [Fact]
        public void Warning_OverAFormClosedBeforeItShows_AnswersCancel()
        {
            var host = new CacheBaseForm("warning-test");
            host.Show();
            var answer = host.ShowWarningAsync("مانده کافی نیست");
            host.Dispose();

            var watch = Stopwatch.StartNew();
            while (!answer.IsCompleted && watch.ElapsedMilliseconds < 5000)
                Application.DoEvents();
            Assert.True(answer.IsCompleted);
            Assert.Equal(DialogResult.Cancel, answer.Result);
        }
    }
}
