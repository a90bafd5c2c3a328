#if NETCOREAPP
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace PacketParser.Compression
{
    /// <summary>
    /// Brotli compression of whole byte arrays; null in gives null out. Only the .NET (server)
    /// build has it: .NET Framework has no Brotli stream.
    /// </summary>
    public static class Brotli
    {
        public static async Task<byte[]> Compress(byte[] data)
        {
            if (data == null)
                return null;
            using (var output = new MemoryStream())
            {
                using (var brotli = new BrotliStream(output, CompressionLevel.Optimal, true))
                    await brotli.WriteAsync(data, 0, data.Length).ConfigureAwait(false);
                return output.ToArray();
            }
        }

        /// <summary>Compresses at the given Brotli quality (0 to 11).</summary>
        public static Task<byte[]> Compress(byte[] data, int quality)
        {
            if (data == null)
                return Task.FromResult<byte[]>(null);
            var output = new byte[BrotliEncoder.GetMaxCompressedLength(data.Length)];
            BrotliEncoder.TryCompress(data, output, out int written, quality, 22);
            return Task.FromResult(output.AsSpan(0, written).ToArray());
        }

        public static async Task<byte[]> Decompress(byte[] data)
        {
            if (data == null)
                return null;
            using (var input = new MemoryStream(data))
            using (var brotli = new BrotliStream(input, CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                await brotli.CopyToAsync(output).ConfigureAwait(false);
                return output.ToArray();
            }
        }
    }
}
#endif
