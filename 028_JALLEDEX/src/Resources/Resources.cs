using System.Drawing;

namespace JALLEDEX.Resources
{
    /// <summary>
    /// The images and texts the activation forms of JALLEDEX read. No .resx is in the tree: each image
    /// is a blank placeholder and each text is empty.
    /// </summary>
    internal static class Resources
    {
        private static Bitmap Blank() => new Bitmap(16, 16);

        internal static Bitmap accept1 => Blank();
        internal static Bitmap _stop => Blank();
        internal static string TinyError => "";
    }
}
