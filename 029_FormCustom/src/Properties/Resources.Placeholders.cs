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

        // The lock hub's tray icons (frmLockNotify).
        private static Icon BlankIcon() => Icon.FromHandle(Blank().GetHicon());
        internal static Icon LockDisconnected => BlankIcon();
        internal static Icon LockConnecting => BlankIcon();
        internal static Icon LockConnected => BlankIcon();
    }
}
