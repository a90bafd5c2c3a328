/*
 * Holds one buffered packet's raw bytes together with its hash, insertion time, packet type and
 * action.
 */
namespace PacketParser.Entities;

using System;

public class BufferPacket
{
    public int HashId { get; set; }
    public DateTime InsertTime { get; set; }
    public byte[]? Content { get; set; }
    public PacketType PacketType { get; set; }
    public PacketAction PacketAction { get; set; }
}
