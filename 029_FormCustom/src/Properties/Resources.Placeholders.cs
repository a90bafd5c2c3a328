using System.Drawing;

namespace FormCustom.Properties
{
    /// <summary>
    /// Images the controls use that the resource class does not list. No .resx is in the tree: each is a
    /// blank placeholder.
    /// </summary>
    internal partial class Resources
    {
        private static Bitmap Blank() => new Bitmap(16, 16);

        internal static Bitmap NP_CHEK => Blank();
        internal static Bitmap NP_close => Blank();
        internal static Bitmap up => Blank();
        internal static Bitmap down => Blank();
        internal static Bitmap help => Blank();
        internal static Bitmap copy_Blue => Blank();

        // Images of the calendar window (frmCalendar).
        internal static Bitmap Border2 => Blank();
        internal static Bitmap _41 => Blank();
        internal static Bitmap Untitled_11 => Blank();
        internal static Bitmap Tell => Blank();
        internal static Bitmap PublicInfoAccess => Blank();
        internal static Bitmap Logo55 => Blank();

        // The lock hub's tray icons (frmLockNotify).
        private static Icon BlankIcon() => Icon.FromHandle(Blank().GetHicon());
        internal static Icon LockDisconnected => BlankIcon();
        internal static Icon LockConnecting => BlankIcon();
        internal static Icon LockConnected => BlankIcon();
    }
}
