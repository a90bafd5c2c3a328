using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

// The tests open windows, and Mono's Windows Forms runs windows of several threads at once into deadlocks: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace AccountingUi.Tests
{
    /// <summary>
    /// A test that opens windows waits by running their messages instead of awaiting: the windows' work comes back
    /// to the test's thread through its message queue, which an await would leave unread.
    /// </summary>
    internal static class WindowWaits
    {
        /// <summary>Runs the windows' messages until done holds, at most 5 s.</summary>
        public static void WaitFor(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Run<T>(Task<T> task)
        {
            WaitFor(() => task.IsCompleted);
            return task.Result;
        }

        public static void Run(Task task)
        {
            WaitFor(() => task.IsCompleted);
            task.Wait();
        }
    }

    /// <summary>
    /// Sends the continuations of a window's handlers to the window's own thread. Mono's
    /// WindowsFormsSynchronizationContext, which each new control installs, sends every continuation to the one thread
    /// that first loaded it (through its static control): an earlier test's thread, whose messages nothing runs once
    /// that test is over, so a continuation sent there never runs and a wait on it never ends.
    /// </summary>
    internal sealed class WindowContext : SynchronizationContext
    {
        private readonly Control window;

        public WindowContext(Control window)
        {
            this.window = window;
        }

        public override void Post(SendOrPostCallback d, object state) => window.BeginInvoke(d, state);
    }
}
