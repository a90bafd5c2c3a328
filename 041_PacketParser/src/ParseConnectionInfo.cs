/*
 * Holds one packet's raw bytes together with the connection details it arrived with, as a plain
 * set of settable properties.
 */
using PacketParser.Entities;


namespace PacketParser
{
    class ParseConnectionInfo
    {
        public byte[] Bytes { get; set; }
        public string ConnectionUniqueId { get; set; } = "";
        public ENSource Source { get; set; }
        public string Ip { get; set; } = "";
        public short DepId { get; set; }
        public int UId { get; set; }
        public long LkSerial { get; set; }
    }
}
