using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FormCustom
{
    /// <summary>
    /// Stops and restarts a control's painting around a bulk change (resize, many panels shown or hidden), so it
    /// repaints once at the end. Windows gets WM_SETREDRAW; where user32 is not there (Mono on Linux) the control's
    /// layout is suspended instead and the control is redrawn on resume.
    /// (Kept in AccountingUi, whose forms are its only users, under the namespace they import for it.)
    /// </summary>
    public static class ControlExtensions
    {
        private const int WM_SETREDRAW = 0x000B;

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        private static bool IsWindows => Environment.OSVersion.Platform == PlatformID.Win32NT;

        public static void SuspendDrawing(this Control control)
        {
            if (control == null || control.IsDisposed)
                return;
            if (!IsWindows)
                control.SuspendLayout();
            else if (control.IsHandleCreated)
                SendMessage(control.Handle, WM_SETREDRAW, IntPtr.Zero, IntPtr.Zero);
        }

        public static void ResumeDrawing(this Control control)
        {
            if (control == null || control.IsDisposed)
                return;
            if (!IsWindows)
                control.ResumeLayout(true);
            else if (control.IsHandleCreated)
                SendMessage(control.Handle, WM_SETREDRAW, (IntPtr)1, IntPtr.Zero);
            control.Refresh();
        }
    }
}
