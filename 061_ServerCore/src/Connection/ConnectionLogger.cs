using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace Server.Core.Connection
{
    /// <summary>
    /// The traffic of each client (by its HashId) that the server's connections log as they send (ClsConnectionData's
    /// SaveLogSend): per packet type, how many packets, how many bytes and how long they took.
    /// </summary>
    public class ConnectionLogger : IConnectionLogger
    {
        private static readonly ConcurrentDictionary<long, ConnectionLogger> Loggers = new ConcurrentDictionary<long, ConnectionLogger>();

        public long HashId { get; set; }
        public List<ConnectionLoggerDets> LogReceivedDets { get; } = new List<ConnectionLoggerDets>();
        public List<ConnectionLoggerDets> LogSendDets { get; } = new List<ConnectionLoggerDets>();

        public static ConnectionLogger Get(long hashId) => Loggers.GetOrAdd(hashId, h => new ConnectionLogger { HashId = h });

        public static void SaveLogSend(long hashId, Packet packet, string connectionUniqueId, long elapsedTime)
        {
            if (packet == null)
                return;
            var dets = Get(hashId).LogSendDets;
            lock (dets)
            {
                var det = dets.FirstOrDefault(d => d.packType == packet.PacketType && d.ConnectionUniqueId == connectionUniqueId);
                if (det == null)
                    dets.Add(det = new ConnectionLoggerDets { ConnectionUniqueId = connectionUniqueId });
                det.ProgressPacket(packet, connectionUniqueId, elapsedTime);
            }
        }
    }
}
