/*
 * Handles each TCP client accepted by a scale listener. A subclass builds a protocol-specific
 * connection, the resolver maps its IP to a device Id, scale number and weight factor, and a
 * recognised device is added to the connection manager and announced through ClientAdded.
 * Subclasses supply only ConnectionType and InitializeAsync.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

using PacketParser;
using PacketParser.Assistance.Net;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Scale;

using ScaleWirelessApi;

using Serilog;




namespace ScaleService.Connection
{
	public abstract class TcpServerConnectionBase : TcpServerBaseConnection<BaseScaleConnection>, INpDisposable
	{
		protected readonly IScaleResolver resolver;
		protected readonly ILogger commandLogger;
		protected readonly IScaleConnectionManager connectionManager;

		public abstract ConnectionType ConnectionType { get; }

		/// <summary>
		/// Called once per accepted client. It must return a connection whose Ip property is set,
		/// because that value is passed to the resolver.
		/// </summary>
		public abstract Task<BaseScaleConnection> InitializeAsync(int port, TcpClient connection, IScaleResolver resolver, ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger);

		public event EventHandler<BaseScaleConnection>? ClientAdded;

		private bool _isDisposed;
		public bool IsDisposed => this._isDisposed;

		public TcpServerConnectionBase(IPAddress address, int port, IScaleResolver resolver, IScaleConnectionManager connectionManager, ILogger logger, ILogger scaleCommandLogger)
			: base(address, port, logger)
		{
			this.resolver = resolver;
			this.commandLogger = scaleCommandLogger;
			this.connectionManager = connectionManager;
		}

		/// <summary>
		/// Repeated calls return at once. Handlers are detached before the base is disposed, so no
		/// ClientAdded fires during teardown. Exceptions are logged, not rethrown.
		/// </summary>
		public override void Dispose()
		{
			try
			{
				if (this._isDisposed)
					return;

				this._isDisposed = true;

				this.ClientAdded = null;

				base.Dispose();
			}
			catch (Exception ex)
			{
				ex.StartLog();
			}

		}

		protected override async Task AcceptConnectionAsync(TcpClient con)
		{
			try
			{
				ScaleConnectionSettings setting = new ScaleConnectionSettings() { Mode = ConnectionMode.Net_TCP_Server_Server };
				var item = await this.InitializeAsync(this.Port, con, this.resolver, setting, this.logger, this.commandLogger);

				var (Ip,Id,scaleNumber,wightZarib) = await this.resolver.ResolveIp(item.Ip);
				// An Id of zero or less marks an unknown device. It is disposed and never reaches
				// the manager or ClientAdded. For example, Id 0 ends here and Id 5 is registered.
				if (Id <=0)
				{
					item?.Dispose();
					return;
				}

				var devInfo = new MicroScaleInfo()
				{
					Ip = item.Ip.ToString(),
					Port = Port,
					ScaleNumber = scaleNumber,
					Id = Id,
					Type = ConnectionType,
					WeightZarib = wightZarib
				};
				// Registration comes before the event, so handlers can already find the device in
				// the manager.
				this.connectionManager?.Add(new(devInfo, item));



				ClientAdded?.Invoke(this, item);

				item = null;
			}
			catch (Exception ex)
			{
				// Failures in initialisation, resolution, registration or an event handler are
				// logged and not rethrown.
				ex.StartLog();
			}
		}
	}
}
