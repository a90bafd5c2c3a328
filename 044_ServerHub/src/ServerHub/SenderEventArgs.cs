/*
 * Plain data records: one connection's raw and decrypted received payloads, and one packet
 * addressed to a list of connections with department, source and user ids.
 */
using System.Collections.Generic;
using PacketParser;

namespace ServerHub
{
    public class LoggerReceiveEventArgs
    {
        public string Connection { get; set; }
        public string RawData { get; set; }
        public byte[] DecryptedData { get; set; }
    }
    public class LoggerSendEventArgs
    {
        public List<string> Connections { get; set; }

        public short DepId { get; set; }
        public short Source { get; set; }
        public int UserId { get; set; }
        public Packet pack { get; set; }
    }
}
