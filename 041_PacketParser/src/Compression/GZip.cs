using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace PacketParser.Compression
{
    /// <summary>GZip compression of whole byte arrays; null in gives null out.</summary>
    public static class GZip
    {
        public static async Task<byte[]> Compress(this byte[] data)
        {
            if (data == null)
                return null;
            using (var output = new MemoryStream())
            {
                using (var gzip = new GZipStream(output, CompressionLevel.Optimal, true))
                    await gzip.WriteAsync(data, 0, data.Length).ConfigureAwait(false);
                return output.ToArray();
            }
        }

        public static async Task<byte[]> Decompress(this byte[] data)
        {
            if (data == null)
                return null;
            using (var input = new MemoryStream(data))
            using (var gzip = new GZipStream(input, CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                await gzip.CopyToAsync(output).ConfigureAwait(false);
                return output.ToArray();
            }
        }
    }
}
