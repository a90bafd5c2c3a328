/*
 * TCP listener that tags each registered client with ConnectionType.RadinTCP and wraps it through
 * RadinScaleConnection.
 */
using PacketParser.Entities;
using PacketParser.Scale;
using ScaleWirelessApi;
using ScaleWirelessApi.Connection;
using Serilog;
using System.Net;
using System.Net.Sockets;

namespace ScaleService.BackgroundServices.Connection
{
    public class RadinTcpServerConnection : TcpServerConnectionBase
    {
        /// <summary>
        /// The base uses this as the Type of every MicroScaleInfo this listener registers.
        /// </summary>
        public override ConnectionType ConnectionType => ConnectionType.RadinTCP;

        public RadinTcpServerConnection(IPAddress address, int port, IScaleResolver resolver, IScaleConnectionManager connectionManager, ILogger logger, ILogger scaleCommandLogger) : base(address, port, resolver, connectionManager, logger, scaleCommandLogger)
        {
        }

        public override async Task<BaseScaleConnection> InitializeAsync(int port, TcpClient connection, IScaleResolver resolver, ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger)
        {
            // Protocol handling for the accepted socket is left to
            // RadinScaleConnection.Initialize.
            return await RadinScaleConnection.Initialize(port, connection, resolver, settings, logger, scaleCommandLogger);
        }
    }
}
