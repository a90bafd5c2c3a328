using System.Drawing;
using System.IO;

// ZendaDor's resource class (its .resx is not in the tree): the check icons are blank placeholders; the updater
// it writes beside itself (Internet_UpdateOrgin.exe) is the updater of 039, which the project file embeds.
namespace ZendaDor.Properties
{
    internal static class Resources
    {
        private static Bitmap Blank() => new Bitmap(16, 16);

        internal static Bitmap ok => Blank();
        internal static Bitmap error => Blank();
        internal static Bitmap ajax_loader => Blank();

        internal static byte[] Internet_UpdateOrgin
        {
            get
            {
                using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("ZendaDor.Properties.Internet_UpdateOrgin.exe"))
                using (var bytes = new MemoryStream())
                {
                    stream.CopyTo(bytes);
                    return bytes.ToArray();
                }
            }
        }
    }
}
