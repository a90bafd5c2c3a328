/*
 * TCP listener for PandTCP scales: the shared base accepts and registers clients, and this class
 * supplies the type and the Pand connection wrapper.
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
    public class PandTcpServerConnection : TcpServerConnectionBase
    {
        public override ConnectionType ConnectionType => ConnectionType.PandTCP;

        public PandTcpServerConnection(IPAddress address, int port, IScaleResolver resolver, IScaleConnectionManager connectionManager, ILogger logger, ILogger scaleCommandLogger) : base(address, port, resolver, connectionManager, logger, scaleCommandLogger)
        {
        }

        public override async Task<BaseScaleConnection> InitializeAsync(int port, TcpClient connection, IScaleResolver resolver, ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger)
        {
            // Each accepted client is wrapped by PandScaleConnection.Initialize, and the base then
            // resolves and registers the result.
            return await PandScaleConnection.Initialize(port, connection, resolver, settings, logger, scaleCommandLogger);
        }
    }
}
