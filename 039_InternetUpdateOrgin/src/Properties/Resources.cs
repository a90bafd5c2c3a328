using System.Drawing;

// The updater's resource class: its .resx is not in the tree, so each image is a blank placeholder.
namespace Internet_UpdateOrgin.Properties
{
    internal static class Resources
    {
        private static Bitmap Blank() => new Bitmap(16, 16);

        internal static Bitmap ajax_loader => Blank();
        internal static Bitmap ok => Blank();
        internal static Bitmap error => Blank();
        internal static Bitmap pending => Blank();
    }
}
