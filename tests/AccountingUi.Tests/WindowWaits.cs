using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

// The tests open windows, and Mono's Windows Forms runs windows of several threads at once into deadlocks: one test at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
[assembly: AccountingUi.Tests.RestoreContext]

namespace AccountingUi.Tests
{
    /// <summary>
    /// A test that opens windows waits by running their messages instead of awaiting: the windows' work comes back
    /// to the test's thread through its message queue, which an await would leave unread.
    /// </summary>
    internal static class WindowWaits
    {
        /// <summary>Runs the windows' messages until done holds, at most 5 s.</summary>
        public static void WaitFor(Func<bool> done, int milliseconds = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        public static T Run<T>(Task<T> task)
        {
            Run((Task)task);
            return task.Result;
        }

        /// <summary>Runs the messages until the task ends; one that has not ended after 60 s fails the test.</summary>
        public static void Run(Task task)
        {
            WaitFor(() => task.IsCompleted, 60000);
            if (!task.IsCompleted) throw new TimeoutException("the window's work did not end within 60 s");
            task.Wait();
        }
    }

    /// <summary>
    /// Before each test, points Mono's WindowsFormsSynchronizationContext, which each new control installs, at the
    /// test's thread: it sends every continuation through one static control, made on the thread that first loaded it,
    /// an earlier test's thread whose messages nothing runs once that test is over. After each test, puts back the
    /// continuation context the test found (a test's window context ends with it).
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    internal sealed class RestoreContextAttribute : Xunit.Sdk.BeforeAfterTestAttribute
    {
        [ThreadStatic] private static SynchronizationContext found;
        [ThreadStatic] private static Control marshal;

        public override void Before(System.Reflection.MethodInfo methodUnderTest)
        {
            found = SynchronizationContext.Current;
            if (marshal == null)
            {
                marshal = new Control();
                _ = marshal.Handle;
                // The new control installed Mono's context: the test starts in the one it found.
                SynchronizationContext.SetSynchronizationContext(found);
            }
            typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)?.SetValue(null, marshal);
        }

        public override void After(System.Reflection.MethodInfo methodUnderTest) => SynchronizationContext.SetSynchronizationContext(found);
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

        // A continuation that comes after its test closed the window runs on the pool.
        public override void Post(SendOrPostCallback d, object state)
        {
            try { window.BeginInvoke(d, state); }
            catch (InvalidOperationException) { base.Post(d, state); }
        }
    }
}
