using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace TimeAttendanceUI.Tests
{
    /// <summary>What the window tests share: a control found by name, a window's private field, its messages run.</summary>
    internal static class Windows
    {
        public static T Find<T>(Control parent, string name) where T : Control =>
            parent.Controls.Find(name, true).OfType<T>().Single();

        public static T Field<T>(object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        /// <summary>Runs the window's messages until the condition holds (or the time passes).</summary>
        public static void Pump(Func<bool> until, int milliseconds = 5000)
        {
            for (var i = 0; i < milliseconds / 20 && !until(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }
    }
}
