using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

// One test at a time, all on one thread of the runner's: a continuation a test's window left queued on that thread
// runs when the next test waits.
[assembly: Xunit.CollectionBehavior(Xunit.CollectionBehavior.CollectionPerAssembly, MaxParallelThreads = 1)]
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
    /// Each test starts and ends with no continuation context (a test's window context ends with it), and Mono's
    /// WindowsFormsSynchronizationContext, which each new control installs, is pointed at the test's thread: it sends
    /// every continuation through one static control, made on the thread that first loaded it, an earlier test's
    /// thread whose messages nothing runs once that test is over.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    internal sealed class RestoreContextAttribute : Xunit.Sdk.BeforeAfterTestAttribute
    {
        [ThreadStatic] private static Control marshal;

        /// <summary>The control of the test's thread through which its continuations come back to it.</summary>
        public static Control Marshal => marshal;

        public override void Before(System.Reflection.MethodInfo methodUnderTest)
        {
            if (marshal == null)
            {
                marshal = new Control();
                _ = marshal.Handle;
            }
            typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)?.SetValue(null, marshal);
            SynchronizationContext.SetSynchronizationContext(null);
        }

        public override void After(System.Reflection.MethodInfo methodUnderTest) => SynchronizationContext.SetSynchronizationContext(null);
    }

    /// <summary>
    /// Sends the continuations of a window's handlers to the window's own thread, the test's, through the control the
    /// test's thread keeps for its whole life: one sent through the window itself is dropped when the window closes
    /// before its thread runs it, and a wait on it (or on a lock its work holds) never ends.
    /// </summary>
    internal sealed class WindowContext : SynchronizationContext
    {
        private readonly Control marshal;

        public WindowContext(Control window)
        {
            marshal = RestoreContextAttribute.Marshal;
        }

        public override void Post(SendOrPostCallback d, object state) => marshal.BeginInvoke(d, state);
    }
}
