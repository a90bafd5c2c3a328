using System.Drawing;

namespace FileManagement.Properties
{
    /// <summary>
    /// The button images of the document forms. No .resx is in the tree: each is a blank placeholder.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank() => new Bitmap(16, 16);

        internal static Bitmap stop1 => Blank();
        internal static Bitmap Add => Blank();
        internal static Bitmap Edit => Blank();
    }
}
