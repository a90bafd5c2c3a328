/*
 * Listens for TCP scale clients and builds each accepted socket into a CalmeniaScaleConnection.
 * The base class's accept path then resolves and registers them as Calmenia devices.
 */
using PacketParser.Entities;
using PacketParser.Scale;

using ScaleWirelessApi;

using Serilog;
using ScaleWirelessApi.Connection;

using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;


namespace ScaleService.Connection.TCP
{
	public class CalmeniaTcpServerConnection : TcpServerConnectionBase
	{
		public override ConnectionType ConnectionType => ConnectionType.Calmenia;

		public CalmeniaTcpServerConnection(IPAddress address, int port, IScaleResolver resolver, IScaleConnectionManager connectionManager, ILogger logger, ILogger scaleCommandLogger)
			: base(address, port, resolver, connectionManager, logger, scaleCommandLogger) { }

		/// <summary>
		/// InitializeAsync is called once per accepted client, before IP resolution. An exception
		/// here is caught and logged by the base class, and that client is not registered.
		/// </summary>
		override public async Task<BaseScaleConnection> InitializeAsync(int port, TcpClient connection, IScaleResolver resolver, ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger)
			=> await CalmeniaScaleConnection.Initialize(port, connection, resolver, settings, logger, scaleCommandLogger);
	}
}
