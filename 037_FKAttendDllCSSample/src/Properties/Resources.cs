using System.Drawing;

namespace FKAttendDllCSSample.Properties
{
    /// <summary>
    /// The check window's pass/fail marks. No .resx is in the tree: each is a blank placeholder.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank() => new Bitmap(16, 16);

        internal static Bitmap tik => Blank();
        internal static Bitmap cancell => Blank();
    }
}
