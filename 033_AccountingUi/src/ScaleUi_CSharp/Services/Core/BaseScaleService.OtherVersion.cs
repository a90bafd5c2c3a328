/*
 * Tracks the connection state of one SignalR hub for a scale service and re-raises it as a single
 * Changed event. When the factory raises Connected, a fresh hub of the configured type is fetched
 * and assigned through the hub setter, which moves the Changed subscription to the new hub and
 * reports its state at once. When the factory raises Disconnected, Disconnected is reported
 * directly. Derived services call CheckConnection before using the hub, so a state other than
 * Connected becomes an error result.
 */
using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using SignalRConnectionFactory;
using System;

namespace ScaleUi_CSharp.Services.Core
{
    public class BaseScaleService : IScaleService
    {
        private readonly ISignalRConnectionFactory<SignalRHub> connectionFactory;
        private readonly SignalRHub type;
        private RetriableHubConnection _hub;
        /// <summary>
        /// Error message added to results whenever the hub is not in the Connected state.
        /// </summary>
        protected const string NO_CONNECTION_ERROR = "ارتباط با سرویس ترازو برقرار نیست.";

        public virtual RetriableHubConnection hub
        {
            get { return _hub; }
            set
            {
                // Disposed hubs are not touched, so no handler is removed from them here.
                if (_hub != null && !_hub.IsDisposed)
                {
                    _hub.Changed -= Hub_Changed;
                }
                _hub = value;
                if (_hub != null)
                {
                    _hub.Changed += Hub_Changed;
                }
                // Fires even when value is null, so listeners then see the enum default,
                // Disconnected.
                Hub_Changed(value, _hub?.Connection?.State ?? default);
            }
        }

        public HubConnectionState State => hub?.Connection?.State ?? default;

        public event EventHandler<HubConnectionState> Changed;

        /// <summary>
        /// Only subscribes to the factory; hub stays null until the factory raises Connected, so
        /// State reads Disconnected until then.
        /// </summary>
        public BaseScaleService(ISignalRConnectionFactory<SignalRHub> connectionFactory, SignalRHub type)
        {
            try
            {
                this.connectionFactory = connectionFactory;
                this.type = type;
                this.connectionFactory.Connected += ConnectionFactory_Connected;
                this.connectionFactory.Disconnected += ConnectionFactory_Disconnected;
            }
            catch (Exception Ex) { Log.Error(Ex, ""); }
        }

        private void Hub_Changed(object sender, HubConnectionState e)
        {
            try
            {
                Console.WriteLine($"ScaleHub({type}) state changed to :{e}");
                Changed?.Invoke(this, e);
            }
            catch (Exception Ex) { Log.Error(Ex, ""); }
        }

        private void ConnectionFactory_Disconnected(object sender, EventArgs e)
        {
            try
            {
                Changed?.Invoke(this, HubConnectionState.Disconnected);
            }
            catch (Exception Ex) { Log.Error(Ex, ""); }
        }

        private void ConnectionFactory_Connected(object sender, EventArgs e)
        {
            try
            {
                if (hub != null)
                {
                    // Detaches even when the old hub is disposed, which the setter skips.
                    hub.Changed -= Hub_Changed;
                }
                hub = connectionFactory.Get(type);
            }
            catch (Exception Ex) { Log.Error(Ex, ""); }
        }

        /// <summary>
        /// Returns an empty result when Connected, otherwise one holding the scale error; an
        /// exception is logged and stored in the result instead of thrown.
        /// </summary>
        protected ReturnedSaveFuncInfoWithValue<T> CheckConnection<T>()
        {
            ReturnedSaveFuncInfoWithValue<T> ReturnValue = new ReturnedSaveFuncInfoWithValue<T>();
            try
            {
                if (State != HubConnectionState.Connected)
                {
                    ReturnValue.AddError(EnSystem.Scale, NO_CONNECTION_ERROR);
                }
            }
            catch (Exception Ex)
            {
                Log.Error(Ex, "");
                ReturnValue.AddReturnedValue(Ex);
            }
            return ReturnValue;
        }

        /// <summary>
        /// Same check as the generic overload, for calls that return no value.
        /// </summary>
        protected ReturnedSaveFuncInfo CheckConnection()
        {
            ReturnedSaveFuncInfo ReturnValue = new ReturnedSaveFuncInfo();
            try
            {
                if (State != HubConnectionState.Connected)
                {
                    ReturnValue.AddError(EnSystem.Scale, NO_CONNECTION_ERROR);
                }
            }
            catch (Exception Ex)
            {
                Log.Error(Ex, "");
                ReturnValue.AddReturnedValue(Ex);
            }
            return ReturnValue;
        }
    }
}
