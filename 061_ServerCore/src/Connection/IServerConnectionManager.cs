/*
 * Contract for a server's connection bookkeeping: it names the server and holds the shared
 * WebContextHolder. Its Generate methods handle one connection or a list tagged with a server id,
 * drop one connection by unique id, and send a packet to a connection id with a priority.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.LogPacket;


namespace Server.Core.Connection
{
    public interface IServerConnectionManager
    {
        string ServerFriendlyName { get; }
        string ConnectionId { get; }
        WebContextHolder ContextHolder { get; }

        Task GenerateHandleConnectionAsync(ConnectionData connection);
        Task GenerateUnHandleConnectionAsync(string connectionUniqueId);
        Task GenerateHandleConnectionsAsync(List<ConnectionData> connections, string ServerUniqueId);

        Task GenerateSendPacketAsync(PacketParser.Packet pack
            , string connectionUniqueId,
            Priority priority);
    }
}
