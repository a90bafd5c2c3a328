/*
 * Singleton through which connection managers announce resets and new peer connections. Both
 * methods pass the sender and the server id to the subscribers of the matching event, with no
 * cancellation token, and return the task produced by RaiseEvent.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using PacketParser;



namespace Server.Core.Connection
{
    public class ServerMessagingFactory
    {

        public static ServerMessagingFactory Instance { get; private set; } = new ServerMessagingFactory();

        public event Func<object, string, Task> OnResetConnections;

        public event Func<object, string, Task> OnServerConnected;

        public Task OnResetAsync(IServerConnectionManager sender, string serverUniqueId)
        {
            return OnResetConnections.RaiseEvent(sender, serverUniqueId, CancellationToken.None);
        }

        public Task OnConnectedAsync(IServerConnectionManager sender, string serverUniqueId)
        {
            return OnServerConnected.RaiseEvent(sender, serverUniqueId, CancellationToken.None);
        }
    }
}
