/*
 * Wraps a client-mode TCP connection to a scale and rebuilds it after a disconnect, so callers
 * keep one stable object. Initialize opens the first connection as a CalmeniaScaleConnection,
 * whatever connectionType says, and hooks its events; received data is re-raised as this object's
 * Received. On a disconnect the old connection is unhooked and disposed and Disconnected is
 * raised, then a loop retries every three seconds until a connection succeeds or this object is
 * disposed. Dispose stops that loop and disposes the current connection.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using ScaleWirelessApi.Connection;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;

namespace ScaleWirelessApi
{
    public class RetriableClientConnection : IScaleConnection
    {
        #region Properties

        private readonly IScaleResolver resolver;
        private readonly ILogger logger;
        private readonly ILogger scaleCommandLogger;
        public string HostName { get; set; }
        public int Port { get; set; }
        public event Func<object, ReadEventArgs, Task> Received;
        public event Func<object, DisconnectEventArgs, Task> Disconnected;
        /// <summary>
        /// Reports NotReady while no connection has been assigned yet.
        /// </summary>
        public ConnectionStatus Status => Connection?.Status ?? ConnectionStatus.NotReady;

        public BaseScaleConnection Connection { get; private set; }
        private bool isDisposed;
        public ConnectionType ConnectionType { get; private set; }

        #endregion

        private RetriableClientConnection(string hostName, int port, IScaleResolver resolver, ILogger logger,
            ILogger scaleCommandLogger, ConnectionType connectionType)
        {
            ConnectionType = connectionType;
            Port = port;
            this.resolver = resolver;
            HostName = hostName;
            this.logger = logger;
            this.scaleCommandLogger = scaleCommandLogger;

        }

        public static async Task<RetriableClientConnection> Initialize(string hostName, int port,
            IScaleResolver resolver,
            ILogger logger, ILogger scaleCommandLogger, ConnectionType connectionType)
        {
            var ret = new RetriableClientConnection(hostName, port, resolver, logger, scaleCommandLogger,
                connectionType);
            // The TcpClient constructor connects at once and throws SocketException when the host
            // cannot be reached, in which case no object is returned.
            ret.Connection = await CalmeniaScaleConnection.Initialize(port, new TcpClient(hostName, port),
                resolver, new ScaleConnectionSettings() { Mode = ConnectionMode.Client },
                logger, scaleCommandLogger);
            ret.Connection.Received += ret.Connection_Received;
            ret.Connection.Disconnected += ret.Connection_Disconnected;
            return ret;
        }

        private async Task Connection_Received(object arg1, ReadEventArgs arg2)
        {
            await Received.RaiseEvent(this, arg2);
        }

        private async Task Connection_Disconnected(object arg1, DisconnectEventArgs e)
        {
            if (isDisposed)
            {
                return;
            }
            // Unhooking first stops the dead connection from feeding events into this object.
            Connection.Received -= Connection_Received;
            Connection.Disconnected -= Connection_Disconnected;
            Connection.Dispose();
            // Subscribers hear about the disconnect before any reconnect is tried.
            await Disconnected.RaiseEvent(this, e);
            while (true)
            {
                // Three seconds before each reconnect attempt keeps a down scale from being
                // hammered.
                await Task.Delay(3000);
                if (isDisposed)
                {
                    return;
                }
                try
                {
                    // Only SocketException is retried; any other exception ends the loop and
                    // escapes this handler.
                    Connection = await CalmeniaScaleConnection.Initialize(e.Port, new TcpClient(HostName, Port), resolver,
                        new ScaleConnectionSettings() { Mode = ConnectionMode.Client }, logger, scaleCommandLogger);
                    break;
                }
                catch (SocketException ex)
                {
                    logger.Warning(ex, "Reconnect to {HostName}:{Port} failed", HostName, Port);
                }
            }
            // The new connection is hooked the same way Initialize hooks the first one, so a later
            // disconnect repeats this cycle.
            Connection.Disconnected += Connection_Disconnected;
            Connection.Received +=
                Connection_Received;
        }

        public async Task SendAsync(string text, CancellationToken token = new CancellationToken())
        {
            // Sends through whichever connection Connection holds at the moment of the call.
            await Connection.SendAsync(text, token);
        }

        public void Dispose()
        {
            try
            {
                // Prevent dispose twice
                if (isDisposed)
                {
                    return;
                }

                // Setting the flag makes the reconnect loop exit at its next check and makes the
                // disconnect handler ignore any later event.
                isDisposed = true;

                Connection.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
    }
}
