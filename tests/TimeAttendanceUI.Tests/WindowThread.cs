using System;
using System.Threading;
using System.Windows.Forms;

[assembly: TimeAttendanceUI.Tests.WindowThread]

namespace TimeAttendanceUI.Tests
{
    /// <summary>
    /// Before each test, points Mono's WindowsFormsSynchronizationContext, which each new control installs, at the
    /// test's thread: it sends every continuation through one static control, made on the thread that first loaded it,
    /// an earlier test's thread whose messages nothing runs once that test is over.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    internal sealed class WindowThreadAttribute : Xunit.Sdk.BeforeAfterTestAttribute
    {
        [ThreadStatic] private static Control marshal;

        public override void Before(System.Reflection.MethodInfo methodUnderTest)
        {
            if (marshal == null)
            {
                var found = SynchronizationContext.Current;
                marshal = new Control();
                _ = marshal.Handle;
                // The new control installed Mono's context: the test starts in the one it found.
                SynchronizationContext.SetSynchronizationContext(found);
            }
            typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic)?.SetValue(null, marshal);
        }
    }
}
