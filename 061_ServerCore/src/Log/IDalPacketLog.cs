/*
 * Contract that inserts one packet log entry synchronously, flagged by isSentPacket, with tryCount
 * defaulting to 10.
 */
using PacketParser.LogPacket;

namespace Server.Core.Log
{
    public interface IDalPacketLog
    {
        void Insert(WebLogPacket webLogPacket, bool isSentPacket, short tryCount = 10);
    }
}
