/*
 * Keeps a process-wide registry of peer-server connection managers, keyed by server id, and passes
 * connection state between them. Initialize subscribes to the factory's reset and connected
 * events, so it must run before those events are raised if this instance is to react to them. When
 * a peer connects, the locally owned connections are handed to it; when a peer resets, the local
 * connections bound to it are disposed. Static helpers broadcast handle and unhandle notices, and
 * packets, to every registered server, and incoming send requests are de-duplicated by packet id
 * before they reach the local connection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser;
using Server.Core.Mapper;
using PacketParser.EventArgs;
using Server.Core.Connection.EventArgs;

namespace Server.Core.Connection
{
    public class ServerMessaging
    {
        /// <summary>
        /// Guards _proccedPackets, because a HashSet is not safe for concurrent access; with a
        /// single slot, only one check-and-add runs at a time.
        /// </summary>
        static SemaphoreSlim _proccedPacketsSemaphore = new SemaphoreSlim(1, 1);
        /// <summary>
        /// Ids of packets already delivered. The set is static, so every caller shares it, and
        /// Hub_OnSendPacketAsync consults it.
        /// </summary>
        static HashSet<Guid> _proccedPackets = new HashSet<Guid>();
        public static ServerMessaging Instance { get; } = new ServerMessaging();

        /// <summary>
        /// Registry of peer managers keyed by server unique id. GetServers, HandledConnection,
        /// UnHandledConnection and SendToClient fan out over whatever it holds at the moment of the
        /// call.
        /// </summary>
        private static ConcurrentDictionary<string, IServerConnectionManager> Servers = new ConcurrentDictionary<string, IServerConnectionManager>();

        public void Initialize()
        {
            try
            {
                ServerMessagingFactory.Instance.OnResetConnections += Instance_OnResetConnections;
                ServerMessagingFactory.Instance.OnServerConnected += Instance_OnServerConnected;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Runs when a peer server connects. It collects only the connections this process owns and
        /// asks the sender to announce them to that server; with no owned connections, nothing is
        /// sent. The sender is cast to IServerConnectionManager, so a sender of another type throws
        /// and the error is logged.
        /// </summary>
        private Task Instance_OnServerConnected(object sender, string serverUniqueId)
        {
            try
            {
                IEnumerable<ConnectionData> connections = (ConnectionManager.Instance.GetAllConnectionsData()?.Where(p => p.IsOwnedConnection)).Cast<ConnectionData>();
                if (connections?.Any() == true)
                    return ((IServerConnectionManager)sender).GenerateHandleConnectionsAsync(connections?.ToList(), serverUniqueId);
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Runs when a peer server resets. Every local connection whose context belongs to that
        /// server gets a fresh context for the same id and is then disposed on the thread pool, and
        /// the returned task completes when all disposals finish. The line counter records the last
        /// step reached, so the log shows where a failure happened.
        /// </summary>
        private Task Instance_OnResetConnections(object sender, string serverUniqueId)
        {
            int line = 0;
            try
            {
                line = 1;
                List<Task> taskList = new List<Task>();

                line = 2;
                IEnumerable<ClsConnectionData> connections = ConnectionManager.Instance.GetAllConnectionsData()?.Where(p => p.Context.Guid == serverUniqueId);

                line = 3;
                if (connections?.Any() == true)
                {
                    line = 4;
                    // ToList materializes the filtered sequence once, before any connection is
                    // touched in the loop.
                    foreach (ClsConnectionData connection in connections?.ToList())
                    {
                        line = 5;
                        if (connection != null)
                        {
                            line = 6;
                            connection.Context = WebContextHolder.GetWebContextHolder(serverUniqueId);
                            taskList.Add(Task.Run(() =>
                            {
                                connection.Dispose("Instance_OnResetConnections");
                            }));
                        }
                    }

                }

                line = 20;
                if (taskList.Any())
                {
                    line = 21;
                    return Task.WhenAll(taskList);
                }

                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Only the first registration for an id is kept. For example, after RegisterServer("A",
        /// m1) and then RegisterServer("A", m2), GetServer("A") still returns m1.
        /// </summary>
        public void RegisterServer(string serverUniqueId, IServerConnectionManager server)
        {
            try
            {
                IServerConnectionManager servers;
                Servers.TryGetValue(serverUniqueId, out servers);
                if (servers == null)
                    Servers.TryAdd(serverUniqueId, server);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Returns null when the id is not registered.
        /// </summary>
        public IServerConnectionManager GetServer(string serverUniqueId)
        {
            try
            {
                IServerConnectionManager servers;
                Servers.TryGetValue(serverUniqueId, out servers);
                return servers;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return null;
            }
        }

        public IEnumerable<IServerConnectionManager> GetServers() => Servers?.Values;

        public void RemoveServer(string serverUniqueId)
        {
            try
            {
                IServerConnectionManager servers;
                Servers.TryRemove(serverUniqueId, out servers);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Delivers a packet to one local connection at most once per packet id. The check and the
        /// add happen under the semaphore, so when two servers forward the same packet
        /// concurrently, only one send occurs. The send itself runs after the semaphore is
        /// released, so sends to different connections are not serialized. If the connection id is
        /// unknown, the packet is not sent, but its id stays recorded.
        /// </summary>
        private async Task Hub_OnSendPacketAsync(object sender, ServerSendPacketEventArgs e)
        {
            try
            {
                await _proccedPacketsSemaphore.WaitAsync();

                try
                {
                    if (_proccedPackets.Contains(e.Packet.PacketUniqueId))
                    {
                        return;
                    }

                    _proccedPackets.Add(e.Packet.PacketUniqueId);
                }
                finally
                {
                    _proccedPacketsSemaphore.Release();
                }

                ClsConnectionData connection = ConnectionManager.Instance.GetConnection(e.ConnectionUniqueId);

                if (connection != null)
                    await connection?.SendPacketAsync(e.Packet, e.SendPriority, connectionCountTime: 0);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        public async Task Connect2ServerAsync(string url, WebContextHolder context)
        {
        }

        /// <summary>
        /// Tells the connection manager that the sending server, identified by its ConnectionId, no
        /// longer handles the connection with this id.
        /// </summary>
        private Task Hub_OnUnHandleConnection(object sender, string connectionUniqueId)
        {
            try
            {
                string serverUniqueId = ((IServerConnectionManager)sender).ConnectionId;

                return ConnectionManager.Instance.UnHandleAnotherServerConnectionAsync(serverUniqueId, connectionUniqueId);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return Task.CompletedTask;
            }
        }

        /// <summary>
        /// Accepts a batch of connections announced by a peer and skips entries that are null or
        /// whose DepId is zero or less. Each kept entry gets the peer's context before it is handed
        /// on, and all resulting tasks are awaited together.
        /// </summary>
        private static async Task Hub_OnHandleConnections(object sender, List<ConnectionData> connections)
        {
            int line = 0;
            try
            {
                line = 1;
                string serverUniqueId = ((IServerConnectionManager)sender).ConnectionId;

                line = 2;
                List<Task> results = new List<Task>();

                line = 3;
                if (connections != null && connections.Any())
                {
                    line = 4;
                    foreach (ConnectionData connection in connections)
                    {
                        line = 5;
                        if (connection != null && connection.DepId > 0)
                        {
                            line = 6;
                            connection.Context = WebContextHolder.GetWebContextHolder(serverUniqueId);
                            results.Add(Hub_OnHandleConnection(sender, new Connection.EventArgs.HandleConnectionEventArgs() { connection = connection, ServerUniqueId = serverUniqueId }));
                            line = 7;
                        }
                        line = 7;
                    }
                    line = 9;
                }

                line = 10;
                if (results != null && results.Any())
                {
                    await Task.WhenAll(results);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
            }
        }

        private static Task Hub_OnHandleConnection(object sender, Connection.EventArgs.HandleConnectionEventArgs e)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Announces a connection to every registered server, but only when this process owns it
        /// and its DepId is positive. The connection is first mapped to a ConnectionData keyed by
        /// its context guid, then all servers are notified in parallel.
        /// </summary>
        public static async Task HandledConnection(ClsConnectionData connection)
        {
            try
            {
                if (connection == null || !connection.IsOwnedConnection || connection.DepId <= 0)
                    return;

                ConnectionData con = await ConnectionMapper.Instance.MapAsync(connection.Context.Guid, connection);

                IEnumerable<IServerConnectionManager> servers = Instance.GetServers();
                if (servers != null && servers.Any())
                {
                    await Task.WhenAll(servers.Select(p =>
                    {
                        return p.GenerateHandleConnectionAsync(con);
                    }));
                }
            }
            catch (InvalidOperationException ex)
            {
                // An error from a connection that is no longer active is not logged; any other
                // InvalidOperationException is logged.
                if (!ex.Message.Contains("The 'SendCoreAsync' method cannot be called if the connection is not active"))
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Withdraws a connection from every registered server. It stops early only for a
        /// connection that is found locally and is explicitly not owned; an id that is not found
        /// locally is still broadcast.
        /// </summary>
        public static async Task UnHandledConnection(string connectionUniqueId)
        {
            try
            {
                var conn = ConnectionManager.Instance.GetConnection(connectionUniqueId);
                if (conn?.IsOwnedConnection == false)
                {
                    return;
                }

                IEnumerable<IServerConnectionManager> servers = Instance.GetServers();
                if (servers != null && servers.Any())
                {
                    await Task.WhenAll(servers.Select(p =>
                    {
                        return p.GenerateUnHandleConnectionAsync(connectionUniqueId);
                    }));
                }
            }
            catch (Exception ex)
            {
                // The match ignores case, so inactive-connection errors are skipped whatever their
                // casing.
                if (!ex.Message.ToLower().Contains("method cannot be called if the connection is not active".ToLower()))
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
            }
        }

        /// <summary>
        /// Sends the packet toward a client through every registered server. A manager that returns
        /// null is replaced by a completed task, so WhenAll does not fail on it. With no servers
        /// registered, or after an exception, a completed task is returned.
        /// </summary>
        internal Task SendToClient(Packet packet, string clientUniqeId, Priority priority)
        {
            try
            {
                if (Servers.Any())
                {
                    return Task.WhenAll(Servers.Values.Select(p =>
                    {
                        return p.GenerateSendPacketAsync(packet, clientUniqeId, priority) ?? Task.CompletedTask;
                    }));
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            return Task.CompletedTask;
        }
    }
}
