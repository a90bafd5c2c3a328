// Stand-in for WPF's System.Windows.SystemParameters (PresentationFramework), which Mono does not ship:
// only the members the callers read, taken from the primary screen's working area (the screen less
// the task bar), in pixels.
using System.Windows.Forms;

namespace System.Windows
{
    public static class SystemParameters
    {
        public static double FullPrimaryScreenWidth => Screen.PrimaryScreen.WorkingArea.Width;

        public static double FullPrimaryScreenHeight => Screen.PrimaryScreen.WorkingArea.Height;
    }
}
