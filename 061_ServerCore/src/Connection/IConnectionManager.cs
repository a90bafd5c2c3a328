/*
 * Contract for finding live connections by department, optionally narrowed by hash, or by unique
 * id, and for sending a packet to one of them.
 */
using PacketParser.Entities;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace Server.Core.Connection
{
    public interface IConnectionManager
    {
        /// <summary>
        /// hashId is an int here, so a long HashId taken from a connection needs a cast.
        /// </summary>
        List<string> GetGuids(short DepId, int hashId);
        List<string> GetGuids(short DepId);
        ConnectionData GetConnection(string connectionUniqueId);
        Task SendPacketAsync(ConnectionData connection, PacketParser.Packet packet, Priority priority, int partitionId, CancellationToken token);

    }
}
