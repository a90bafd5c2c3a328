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
    /// Calmenia TCP listener that reports ConnectionType.CalmeniaTCP, the same type as
    /// CalmeniaTcpServerConnection. The two cannot be told apart in the connection manager by type
    /// alone.
    /// </summary>
    public class CalmeniaTcp2FlashServerConnection : TcpServerConnectionBase
    {
        public override ConnectionType ConnectionType => ConnectionType.CalmeniaTCP;

        public CalmeniaTcp2FlashServerConnection(IPAddress address, int port, IScaleResolver resolver, IScaleConnectionManager connectionManager, ILogger logger, ILogger scaleCommandLogger) : base(address, port, resolver, connectionManager, logger, scaleCommandLogger)
        {
        }

        /// <summary>
        /// Accepted clients are wrapped by the same CalmeniaScaleConnection initializer used by the
        /// other Calmenia listeners.
        /// </summary>
        public override async Task<BaseScaleConnection> InitializeAsync(int port, TcpClient connection, IScaleResolver resolver, ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger)
        {
            return await CalmeniaScaleConnection.Initialize(port, connection, resolver, settings, logger, scaleCommandLogger);
        }
    }
}
