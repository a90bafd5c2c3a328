/*
 * Listens for TCP scale clients of type Radin and builds each accepted socket through
 * RadinScaleConnection.Initialize. The base class then resolves and registers each client.
 */
using PacketParser.Entities;
using PacketParser.Scale;

using ScaleWirelessApi;

using Serilog;

using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

using ScaleWirelessApi.Connection;

namespace ScaleService.Connection.TCP
{
	public class RadinTcpServerConnection : TcpServerConnectionBase
	{
		public override ConnectionType ConnectionType => ConnectionType.Radin;

		public RadinTcpServerConnection(IPAddress address, int port, IScaleResolver resolver, IScaleConnectionManager connectionManager, ILogger logger, ILogger scaleCommandLogger)
			: base(address, port, resolver, connectionManager, logger, scaleCommandLogger) { }

		/// <summary>
		/// The settings argument always carries Mode Net_TCP_Server_Server, because the base class
		/// creates it before calling this method.
		/// </summary>
		override public async Task<BaseScaleConnection> InitializeAsync(int port, TcpClient connection, IScaleResolver resolver, ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger)
			=> await RadinScaleConnection.Initialize(port, connection, resolver, settings, logger, scaleCommandLogger);
	}
}
