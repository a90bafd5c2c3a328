using PacketParser.Entities;
using PacketParser.Scale;
using ScaleWirelessApi;
using ScaleWirelessApi.Connection;
using Serilog;
using System.Net;
using System.Net.Sockets;

namespace ScaleService.BackgroundServices.Connection
{
    /// <summary>
    /// TCP listener for Calmenia scales. Accepted clients are registered under
    /// ConnectionType.CalmeniaTCP.
    /// </summary>
    public class CalmeniaTcpServerConnection : TcpServerConnectionBase
    {
        public override ConnectionType ConnectionType => ConnectionType.CalmeniaTCP;

        public CalmeniaTcpServerConnection(IPAddress address, int port, IScaleResolver resolver, IScaleConnectionManager connectionManager, ILogger logger, ILogger scaleCommandLogger) : base(address, port, resolver, connectionManager, logger, scaleCommandLogger)
        {
        }

        /// <summary>
        /// Delegates to CalmeniaScaleConnection, so framing and parsing are shared by all Calmenia
        /// listeners.
        /// </summary>
        public override async Task<BaseScaleConnection> InitializeAsync(int port, TcpClient connection, IScaleResolver resolver, ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger)
        {
            return await CalmeniaScaleConnection.Initialize(port, connection, resolver, settings, logger, scaleCommandLogger);
        }
    }
}
