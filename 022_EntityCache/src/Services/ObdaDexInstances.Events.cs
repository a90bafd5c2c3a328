/*
 * Forwards state changes of the six licence hubs to Instances_Changed as program connection
 * states, and tears the hubs down once. HandleEvents subscribes Hub_Changed to every hub that is a
 * RetriableHubConnection, and DisposeAsync unsubscribes that same handler before disposing each
 * hub.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.Entities;
using PacketParser.EventArgs;

namespace EntityCache.Services
{
	/// <summary>
	/// Wiring of the licence hubs' state events to Instances_Changed, and disposal of the hubs.
	/// </summary>
	public partial class ObdaDexInstances
	{
		/// <summary>
		/// Built fresh on each read from the current property values, so it reflects replaced hubs
		/// and holds nulls once DisposeAsync has cleared them; a null entry fails every type test
		/// below.
		/// </summary>
		private object[] Hubs => new object[] { CheckActivation, ActivationCode, Demo, SoftwareSerialManager, Environment, Server };

		private void HandleEvents()
		{
			foreach (var hub in Hubs)
				if (hub is RetriableHubConnection connection)
					connection.Changed += Hub_Changed;
		}

		/// <summary>
		/// Hands a hub's SignalR state on as the connection state the rest of the program reads.
		/// </summary>
		private Task Hub_Changed(object sender, ConnectionEventArgs<HubConnectionState> e)
		{
			// A null event or missing data becomes an empty list, so Instances_Changed is still
			// called.
			var states = e?.ConnectionData?.Select(ToConnectionState).ToList() ?? new List<EnConnectionState>();
			return Instances_Changed(sender, new ConnectionEventArgs<EnConnectionState> { ConnectionData = states });
		}

		private static EnConnectionState ToConnectionState(HubConnectionState state)
		{
			switch (state)
			{
				case HubConnectionState.Connected:
					return EnConnectionState.Connected;
				case HubConnectionState.Connecting:
				case HubConnectionState.Reconnecting:
					return EnConnectionState.Connecting;
				default:
					return EnConnectionState.Disconnected;
			}
		}

		public async ValueTask DisposeAsync()
		{
			if (_isDisposed)
				return;
			// Set before the awaits so a second call made during disposal returns at once.
			_isDisposed = true;
			try
			{
				foreach (var hub in Hubs)
				{
					if (hub is RetriableHubConnection connection)
						connection.Changed -= Hub_Changed;
					if (hub is IAsyncDisposable disposable)
						await disposable.DisposeAsync().ConfigureAwait(false);
				}
				CheckActivation = null;
				ActivationCode = null;
				Demo = null;
				SoftwareSerialManager = null;
				Environment = null;
				Server = null;
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
			}
		}
	}
}
