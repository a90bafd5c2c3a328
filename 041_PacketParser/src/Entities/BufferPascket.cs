/*
 * Holds one buffered packet's raw bytes with its hash id, insertion time, packet type and action.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.Entities
{
    public class BufferPascket
    {
        public int HashId { get; set; }
        public DateTime InsertTime { get; set; }
        public byte[] Content { get; set; }
        public PacketType PacketType { get; set; }
        public PacketAction PacketAction { get; set; }
    }
}
