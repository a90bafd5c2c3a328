using System;
using System.Collections.Generic;

namespace PacketParser
{
    public static class ByteChunkExtensions
    {
        /// <summary>
        /// Splits data into pieces of at most length bytes (the last may be shorter); null for
        /// null data or a length below one.
        /// </summary>
        public static List<List<byte>> ChunkListBySpecialLenght(this byte[] data, decimal length)
        {
            int size = (int)Math.Floor(length);
            if (data == null || size < 1) return null;
            var chunks = new List<List<byte>>();
            for (int i = 0; i < data.Length; i += size)
                chunks.Add(new List<byte>(new ArraySegment<byte>(data, i, Math.Min(size, data.Length - i))));
            return chunks;
        }
    }
}
