using PacketParser.Entities;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace PacketParser.EventArgs
{
    /// <summary>
    /// A received packet whose body is a JSON list of T (see Utilities.GeneratePackets); the list
    /// is read into ConnectionData and the packet's addressing fields are copied.
    /// </summary>
    public class ConnectionEventArgs<T> : BaseEventArgs
    {
        public List<T> ConnectionData { get; set; }
        public int PartitionId { get; set; }
        public PacketType PacketType { get; set; }

        public ConnectionEventArgs()
        {
        }

        public ConnectionEventArgs(Packet pack, string connectionUniqueId, ConnectionData connection)
        {
            ConnectionUniqueId = connectionUniqueId;
            Connection = connection;
            if (pack == null)
                return;
            PacketReferenceId = pack.PacketReferenceId;
            Part = pack.Part;
            TotalParts = pack.TotalParts;
            PartitionId = pack.PartitionId;
            PacketType = pack.PacketType;
            ConnectionData = Json.FromJson<List<T>>(Unzip(pack.PacketContents));
        }

        /// <summary>
        /// Bodies built with compression start with the GZip header (0x1F 0x8B), which JSON text
        /// never does; those are unpacked first.
        /// </summary>
        private static byte[] Unzip(byte[] contents)
        {
            if (contents == null || contents.Length < 2 || contents[0] != 0x1F || contents[1] != 0x8B)
                return contents;
            using var input = new MemoryStream(contents);
            using var zip = new GZipStream(input, CompressionMode.Decompress);
            using var output = new MemoryStream();
            zip.CopyTo(output);
            return output.ToArray();
        }

        public override string ToString()
        {
            return Json.ToStringJson(this);
        }
    }
}
