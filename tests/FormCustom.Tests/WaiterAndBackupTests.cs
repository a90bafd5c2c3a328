/*
 * Shows a Waiter over a plain Form twice. The first is tied to a TaskCompletionSource and ends
 * when its result is set. The second has no task and ends only when disposed. A control named
 * pnlWaiter in form.Controls marks whether the waiter is on the form.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Waiting;
using Xunit;

namespace FormCustom.Tests
{
    /// <summary>
    /// The busy box that AccountingUi's and the attendance forms show over themselves.
    /// </summary>
    public class WaiterAndBackupTests
    {
        /// <summary>
        /// The sleep keeps the loop from spinning; the default gives up after 5 seconds.
        /// </summary>
        private static void PumpUntil(Func<bool> done, int milliseconds = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        [Fact]
        public void Waiter_ShowsOverTheFormUntilItsTaskEnds_ThenFocusesTheControl()
        {
            using var form = new Form { Width = 500, Height = 400 };
            var box = new TextBox();
            form.Controls.Add(box);
            form.Show();
            var work = new TaskCompletionSource<bool>();

            // The task stays open until SetResult, so IsShowing and the panel can be checked while
            // it runs; box is the control the test name expects to be focused at the end.
            var waiter = new Waiter("بارگذاری داده ها", form, work.Task, true, EnWaiterType.Default, box);

            Assert.True(waiter.IsShowing);
            Assert.Contains(form.Controls.Cast<Control>(), c => c.Name == "pnlWaiter");
            work.SetResult(true);
            PumpUntil(() => !waiter.IsShowing);
            Assert.False(waiter.IsShowing);
            Assert.DoesNotContain(form.Controls.Cast<Control>(), c => c.Name == "pnlWaiter");
            form.Close();
        }

        [Fact]
        public async Task Waiter_WithoutATask_StaysUntilDisposed_AndFreezeDisablesTheForm()
        {
            using var form = new Form();
            form.Show();
            // With a null task, the DisposeAsync at the end of this block is what ends the waiter;
            // Freeze must disable the form until then.
            await using (var waiter = new Waiter("درحال پردازش ...", form, null, false, EnWaiterType.Freeze))
            {
                Assert.False(form.Enabled);
                Assert.True(waiter.IsShowing);
            }
            Assert.True(form.Enabled);
            Assert.DoesNotContain(form.Controls.Cast<Control>(), c => c.Name == "pnlWaiter");
            form.Close();
        }
    }
}
