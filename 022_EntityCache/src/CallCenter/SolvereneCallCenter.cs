/*
 * Holds the connection settings for one call-center endpoint, identified by a context id, and
 * keeps a status image in step with that endpoint's connection-state events. Setting
 * CallCenterStatus looks up the client registered for ContextGuid in IssabelInstanceHolder and
 * subscribes Issabel_ConnectionStateChanged to it. That handler switches ConnectionImage among
 * three images from ImageResourceManager. Dispose removes the handler from the client that was
 * looked up last. ContextGuid must be set before CallCenterStatus is assigned, because the lookup
 * uses it.
 */
using ClientHub;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Issabel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using EntityCache.Utilities;

namespace EntityCache.CallCenter
{
	public class SolvereneCallCenter : SolvereneCallCenterBase,IHasContext,IDisposable
	{
		/// <summary>
		/// Backing field for CallCenterStatus; the connection events change only ConnectionImage,
		/// never this value.
		/// </summary>
		EnConnectionState _connectionState;
		private bool _disposed = false;
		IssabelClient _client;

		public string ContextGuid { get; set; }
		public byte[]? ConnectionImage { get; private set; }
		public string Ip { get; set; }
		public int Port { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }
		public string FriendllyName { get; set; }
		public List<SolvereneQueue> Queues { get; set; }
		public EnConnectionState CallCenterStatus
		{
			get => _connectionState;
			set
			{
				_connectionState = value;
				// The lookup is keyed by ContextGuid, which the constructor sets, so an instance
				// made through that constructor always has a key here.
				_client = IssabelInstanceHolder.GetInstance(ContextGuid);
				_client.ConnectionStateChanged += Issabel_ConnectionStateChanged;
			}
		}

		public SolvereneCallCenter(string contextGuid)
		{
			ContextGuid = contextGuid;
		}

		
		public void Dispose()
		{
			try
			{
				// A second Dispose call returns at this check, so the handler is removed at most
				// once per instance.
				if (_disposed)
					return;
				_disposed = true;
				_client.ConnectionStateChanged -= Issabel_ConnectionStateChanged;
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
			}
		}

		private Task Issabel_ConnectionStateChanged(object sender, PacketParser.EventArgs.Connection.ConnectionStateEventArgs e)
		{
			try
			{
				// Any state other than these three leaves ConnectionImage unchanged, and it stays
				// null until the first matching event.
				switch (e.NewState)
				{
					case EnConnectionState.Connected:
						ConnectionImage = ImageResourceManager.ConnectionImageConnected;
						break;
					case EnConnectionState.Disconnected:
						ConnectionImage = ImageResourceManager.ConnectionImageDisconnect;
						break;
					case EnConnectionState.Connecting:
						ConnectionImage = ImageResourceManager.ConnectionImageConnecting;
						break;
				}

				return Task.CompletedTask;
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				// After logging, the exception is rethrown so the code that raised the event still
				// sees the failure.
				throw;
			}
		}
	}
}
