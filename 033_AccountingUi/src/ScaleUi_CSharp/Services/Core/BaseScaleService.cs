/*
 * Tracks the connection state of one SignalR hub, chosen by a SignalRHub value, and re-raises each
 * state change through the Changed event. When the connection factory reports Connected, the
 * service fetches a RetriableHubConnection from it and attaches its handler to that hub. On
 * Disconnected it raises Disconnected directly. Derived services call CheckConnection first, so
 * they get an error result instead of using a hub that is not connected.
 */
using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using SignalRConnectionFactory;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace ScaleUi_CSharp.Services.Core
{
	public class BaseScaleService : IScaleService
	{
		public event EventHandler<HubConnectionState> Changed;

		private readonly ISignalRConnectionFactory<SignalRHub> connectionFactory;

		private readonly SignalRHub type;

		private RetriableHubConnection _hub;

		public virtual RetriableHubConnection hub
		{
			get => _hub;
			// Moves the subscription from the old hub to the new one, skipping the unsubscribe
			// when the old hub is disposed. It then raises Changed at once with the new hub's
			// state, so listeners need not wait for the next transition.
			set
			{
				if(_hub != null && !_hub.IsDisposed)
					_hub.Changed -= Hub_Changed;
				_hub = value;
				if(_hub != null)
					_hub.Changed += Hub_Changed;
				this.Hub_Changed(_hub, new ConnectionEventArgs<HubConnectionState>() { ConnectionData = new() { _hub?.Connection?.State ?? 0 } });
			}
		}

		/// <summary>
		/// Falls back to 0, which is Disconnected in SignalR's enum, when there is no hub or no
		/// connection yet.
		/// </summary>
		public HubConnectionState State => hub?.Connection?.State ?? 0;

		public BaseScaleService(ISignalRConnectionFactory<SignalRHub> connectionFactory, SignalRHub type)
		{
			try
			{
				this.connectionFactory = connectionFactory;
				this.type = type;
				this.connectionFactory.Connected += ConnectionFactory_Connected;
				this.connectionFactory.Disconnected += ConnectionFactory_Disconnected;
			}
			catch(Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}

		private async Task Hub_Changed(object sender, ConnectionEventArgs<HubConnectionState> e)
		{
			try
			{
				Console.WriteLine($"ScaleHub({type}) state changed to :{e}");
				// Only the first entry of ConnectionData is forwarded; an empty list throws, and
				// the catch below logs it.
				Changed?.Invoke(this, e.ConnectionData.First());
			}
			catch(Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}

		private void ConnectionFactory_Disconnected(object sender, EventArgs e)
		{
			try
			{
				Changed?.Invoke(this, HubConnectionState.Disconnected);
			}
			catch(Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}

		private void ConnectionFactory_Connected(object sender, EventArgs e)
		{
			try
			{
				if(hub != null)
					hub.Changed -= Hub_Changed;
				// The setter attaches Hub_Changed and raises Changed with the state of the fetched
				// hub.
				hub = this.connectionFactory.Get(type);
				hub.Changed += Hub_Changed;
			}
			catch(Exception ex)
			{
				Serilog.Log.Error(ex, "");
			}
		}

		protected const string NO_CONNECTION_ERROR = "ارتباط با سرویس ترازو برقرار نیست.";
		/// <summary>
		/// Returns an empty result when State is Connected; otherwise the result holds the constant
		/// error. Any exception is logged and stored as the returned value.
		/// </summary>
		protected ReturnedSaveFuncInfoWithValue<T> CheckConnection<T>()
		{
			ReturnedSaveFuncInfoWithValue<T> returnedData = new();
			try
			{
				if(State != HubConnectionState.Connected)
				{
					returnedData.AddError(PacketParser.Entities.EnSystem.Phoenix, NO_CONNECTION_ERROR);
				}
			}
			catch(Exception ex)
			{
				Serilog.Log.Error(ex, "");
				returnedData.AddReturnedValue(ex);
			}
			return returnedData;
		}
		/// <summary>
		/// Same check as the generic overload, for results that carry no value.
		/// </summary>
		protected ReturnedSaveFuncInfo CheckConnection()
		{
			ReturnedSaveFuncInfo returnedData = new();
			try
			{
				if(State != HubConnectionState.Connected)
				{
					returnedData.AddError(PacketParser.Entities.EnSystem.Phoenix, NO_CONNECTION_ERROR);
				}
			}
			catch(Exception ex)
			{
				Serilog.Log.Error(ex, "");
				returnedData.AddReturnedValue(ex);
			}
			return returnedData;
		}
	}
}
