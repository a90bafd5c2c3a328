using System.Drawing;

namespace TimeAttendance.Properties
{
    /// <summary>
    /// The fiscal-year window's pictures (046). No .resx is in the tree: each is the program's blank placeholder.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap setting => new Bitmap(16, 16);
        internal static Bitmap language => new Bitmap(16, 16);
    }
}
