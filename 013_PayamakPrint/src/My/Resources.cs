using System.IO;

namespace PayamakPrint.My.Resources
{
    /// <summary>
    /// The layouts ClsBulk writes into the report folder when none is there, embedded in the assembly (no .resx is in the
    /// tree: Resources/Bulk_A4.mrt and Bulk_A5.mrt are the plainest layouts, a report with its name only).
    /// </summary>
    internal static class Resources
    {
        internal static byte[] Bulk_A4 => Read("Bulk_A4.mrt");
        internal static byte[] Bulk_A5 => Read("Bulk_A5.mrt");

        private static byte[] Read(string name)
        {
            using (var stream = typeof(Resources).Assembly.GetManifestResourceStream("PayamakPrint.Resources." + name))
            using (var copy = new MemoryStream())
            {
                stream.CopyTo(copy);
                return copy.ToArray();
            }
        }
    }
}
