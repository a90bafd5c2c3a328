/*
 * Relays connection-lifecycle notifications from server connection managers to subscribers.
 * Callers invoke OnResetAsync or OnConnectedAsync, which pass the sender and server id to
 * Utilities.RaiseEvent for the matching event.
 */
using System;
using System.Threading.Tasks;
using PacketParser;
using Server.Core.Connection;

namespace ServerClientHub
{
    public class ServerMessagingFactory
    {
        /// <summary>
        /// One shared instance, so publishers and subscribers meet on the same events.
        /// </summary>
        public static ServerMessagingFactory Instance { get; private set; } = new ServerMessagingFactory();

        public event Func<object, string, Task> OnResetConnections;
        public event Func<object, string, Task> OnServerConnected;

        public Task OnResetAsync(IServerConnectionManager sender, string serverUniqueId)
        {
            return Utilities.RaiseEvent(OnResetConnections, sender, serverUniqueId);
        }

        public Task OnConnectedAsync(IServerConnectionManager sender, string serverUniqueId)
        {
            return Utilities.RaiseEvent(OnServerConnected, sender, serverUniqueId);
        }
    }
}
