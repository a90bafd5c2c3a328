/*
 * Listens for TCP point-of-sale scale clients, registers them as DaldaRo_Pos, and parses their
 * traffic with the Calmenia connection logic through the base class's accept path.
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
	public class DaldaRo_PosScalecConnection : TcpServerConnectionBase
	{
		public override ConnectionType ConnectionType => ConnectionType.DaldaRo_Pos;

		public DaldaRo_PosScalecConnection(IPAddress address, int port, IScaleResolver resolver, IScaleConnectionManager connectionManager, ILogger logger, ILogger scaleCommandLogger)
			: base(address, port, resolver, connectionManager, logger, scaleCommandLogger) { }

		/// <summary>
		/// Reuses CalmeniaScaleConnection.Initialize, so only the registered type separates these
		/// clients from the Calmenia listeners.
		/// </summary>
		override public async Task<BaseScaleConnection> InitializeAsync(int port, TcpClient connection, IScaleResolver resolver, ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger)
			=> await CalmeniaScaleConnection.Initialize(port, connection, resolver, settings, logger, scaleCommandLogger);
	}
}
