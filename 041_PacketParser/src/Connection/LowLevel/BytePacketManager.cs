using System;
using System.Collections.Concurrent;
using System.Linq;
using PacketParser.Entities;

namespace PacketParser.Connection.LowLevel
{
    /// <summary>
    /// One frame of the dedicated TCP link: a 24-byte header (message type, part number, part
    /// count, reference guid, data length) followed by the data. A message longer than one buffer
    /// is sent as several parts sharing RefrenceGuid and TotalPart; ParsePacket joins them again.
    /// </summary>
    public class BytePacketManager
    {
        public const int PacketHeaderSize = 24;

        private static readonly ConcurrentDictionary<Guid, byte[][]> pendingParts = new ConcurrentDictionary<Guid, byte[][]>();

        public byte[] Data { get; set; }
        public EnServerMessageInstruction MessageType { get; set; }
        public int BufferSize { get; set; }
        public short CurrentPart { get; set; } = 1;
        public int TotalPart { get; set; } = 1;
        public Guid RefrenceGuid { get; set; }

        public byte[] GeneratePacket()
        {
            var data = Data ?? new byte[0];
            if (BufferSize > 0 && data.Length + PacketHeaderSize > BufferSize)
                throw new InvalidOperationException($"Packet of {data.Length} bytes does not fit in a buffer of {BufferSize}.");
            var packet = new byte[PacketHeaderSize + data.Length];
            BitConverter.GetBytes((short)MessageType).CopyTo(packet, 0);
            BitConverter.GetBytes(CurrentPart).CopyTo(packet, 2);
            BitConverter.GetBytes((short)TotalPart).CopyTo(packet, 4);
            RefrenceGuid.ToByteArray().CopyTo(packet, 6);
            BitConverter.GetBytes((ushort)data.Length).CopyTo(packet, 22);
            data.CopyTo(packet, PacketHeaderSize);
            return packet;
        }

        /// <summary>Length of the frame that starts at bytes[offset], or -1 while its header is incomplete.</summary>
        public static int FrameLength(byte[] bytes, int offset = 0)
        {
            if (bytes == null || bytes.Length - offset < PacketHeaderSize) return -1;
            return PacketHeaderSize + BitConverter.ToUInt16(bytes, offset + 22);
        }

        /// <summary>
        /// Reads one frame. A part of a longer message is kept until all its parts have come, and
        /// then the whole message is returned; until then, and for a malformed frame, null.
        /// </summary>
        public static BytePacketManager ParsePacket(byte[] bytes)
        {
            int length = FrameLength(bytes);
            if (length < 0 || bytes.Length < length) return null;
            var packet = new BytePacketManager
            {
                MessageType = (EnServerMessageInstruction)BitConverter.ToInt16(bytes, 0),
                CurrentPart = BitConverter.ToInt16(bytes, 2),
                TotalPart = BitConverter.ToInt16(bytes, 4),
                RefrenceGuid = new Guid(bytes.Skip(6).Take(16).ToArray()),
                Data = bytes.Skip(PacketHeaderSize).Take(length - PacketHeaderSize).ToArray(),
                BufferSize = length
            };
            if (packet.TotalPart <= 1) return packet;
            if (packet.CurrentPart < 1 || packet.CurrentPart > packet.TotalPart) return null;

            var parts = pendingParts.GetOrAdd(packet.RefrenceGuid, _ => new byte[packet.TotalPart][]);
            lock (parts)
            {
                parts[packet.CurrentPart - 1] = packet.Data;
                if (parts.Any(p => p == null)) return null;
                pendingParts.TryRemove(packet.RefrenceGuid, out _);
                packet.Data = parts.SelectMany(p => p).ToArray();
            }
            packet.CurrentPart = 1;
            packet.TotalPart = 1;
            return packet;
        }
    }
}
