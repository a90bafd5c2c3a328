/*
 * Listens on one TCP endpoint and turns each accepted client into a scale connection registered
 * with the shared managers. Start waits five seconds, starts the listener, records itself in the
 * listener manager, then runs an accept loop until accepting fails. For each client the loop
 * builds a server-mode CalmeniaScaleConnection, raises ClientAdded, resolves the client IP to a
 * scale number and id, and adds the connection to the connection manager. Dispose stops the
 * listener, which makes the pending accept fail and ends the loop.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using Serilog;

namespace ScaleWirelessApi
{
    public class TcpServerConnection : IDisposable
    {
        private TcpListener listener;
        private readonly int port;

        private readonly IScaleResolver resolver;
        private readonly ILogger logger;
        private readonly ILogger commandLogger;
        private readonly ScaleConnectionManager connectionManager;
        private readonly TcpListenerManager listenerManager;
        private readonly ConnectionType connectionType;

        public event EventHandler<BaseScaleConnection> ClientAdded;

        public TcpServerConnection(IPAddress address, int port, ConnectionType connectionType, 
            IScaleResolver resolver,
            ScaleConnectionManager connectionManager,
            TcpListenerManager listenerManager,
            ILogger logger, ILogger scaleCommandLogger)
        {
            this.port = port;
            this.resolver = resolver;
            this.logger = logger;
            this.commandLogger = scaleCommandLogger;
            this.connectionManager = connectionManager;
            this.listenerManager = listenerManager;
            this.connectionType = connectionType;
            this.listener = new TcpListener(address, port);
        }

        public async Task Start()
        {
            try
            {
                await Task.Delay(5000);
                listener.Start();

                // The port is read back from the bound socket, so a listener created with port 0
                // is stored under the port the system assigned.
                if (listenerManager != null) 
                    listenerManager.Add(((IPEndPoint)listener.Server.LocalEndPoint).Port, this);
                // Awaiting the accept loop means Start completes only after the listener stops;
                // failures while starting are logged, not rethrown.
                await Start_();
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Could not start tcp listener on port {}", port);
                Log.Error(ex, "Could not start tcp listener on port {}", port);
            }
        }

        private async Task Start_()
        {
            while (true)
            {
                TcpClient client = null;
                try
                {
                    client = await listener.AcceptTcpClientAsync();

                    var connSetting = new ScaleConnectionSettings() { Mode = ConnectionMode.Server };
                    var baseCon = await Connection.CalmeniaScaleConnection.Initialize(port, client, resolver, connSetting, logger, commandLogger);
                    if (ClientAdded != null)
                        ClientAdded(this, baseCon);

                    // The key carries the listener's port, not the client's remote port, so every
                    // scale reaching this listener gets the same Port.
                    var cacheKey = new MicroScaleInfo { Ip = baseCon.Ip.ToString(), Port = ((IPEndPoint)listener.LocalEndpoint).Port };
                    var result = await resolver.ResolveIp(baseCon.Ip);
                    cacheKey.ScaleNumber = result.ScaleNumber;
                    cacheKey.Id = result.Id;
                    cacheKey.Type = connectionType;
                    // ConnectionManager.Add replaces any connection already stored under an equal
                    // key, disposing the old one.
                    if (connectionManager != null)
                        connectionManager.Add(new KeyValuePair<MicroScaleInfo, IScaleConnection>(cacheKey, baseCon));
                    
                }
                catch (Exception ex)
                {
                    // A non-null client means the accept succeeded and only this client's setup
                    // failed, so the loop keeps listening; a failure in the accept itself ends it.
                    if (client != null)
                    {
                        logger.Warning(ex, "Client connection setup failed");
                        continue;
                    }
                    logger.Warning(ex, "Server connection stopped");
                    break;
                }
            }
        }

        private void Stop()
        {
            listener.Stop();
        }

        public void Dispose()
        {
            Stop();
            ClientAdded = null;
        }
    }
}
