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
    /// TCP listener for Calmenia flash scales. Accepted clients are wrapped by CalmeniaScaleConnection
    /// and registered under ConnectionType.CalmeniaTakFlash.
    /// </summary>
    public class CalmeniaTakFlashServerConnection : TcpServerConnectionBase
    {
        public override ConnectionType ConnectionType => ConnectionType.CalmeniaTakFlash;

        public CalmeniaTakFlashServerConnection(IPAddress address, int port, IScaleResolver resolver, IScaleConnectionManager connectionManager, ILogger logger, ILogger scaleCommandLogger) : base(address, port, resolver, connectionManager, logger, scaleCommandLogger)
        {
        }

        /// <summary>
        /// Each accepted client is handed to the shared Calmenia connection initializer. Only the
        /// ConnectionType distinguishes this listener from the other Calmenia ones.
        /// </summary>
        public override async Task<BaseScaleConnection> InitializeAsync(int port, TcpClient connection, IScaleResolver resolver, ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger)
        {
            return await CalmeniaScaleConnection.Initialize(port, connection, resolver, settings, logger, scaleCommandLogger);
        }
    }
}
