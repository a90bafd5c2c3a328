/*
 * Push-style SignalR client for gold and currency prices. InitializeConnectionAsync forwards two
 * server broadcasts to the DataRecieved and OnLogin events. GetRankedDataAsync fetches ranked
 * report data through InvokeAsync, and NotifyPriceChangeAsync sends changed entries to the hub.
 * Unlike the other hub clients, it uses no semaphore or pending TaskCompletionSource. DisposeAsync
 * runs once, clears DataRecieved, raises OnDisposed, then hands off to the base disposal.
 */
using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities.GoldAndCurrency;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using ILogger = Serilog.ILogger;

namespace SignalRCoreConnectionCore.GoldAndCurrency
{
    public class GoldAndCurrencySignalRClient : RetriableHubConnection, IGoldAndCurrencySignalRClient
    {
        public GoldAndCurrencySignalRClient(string contextGuid,
                                            string endPointUrl,
                                            ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        public string ContextGuid { get; set; }

        public event Func<List<WebGoldAndCurrencyDetail>, Task> DataRecieved;
        public event Func<List<WebGoldAndCurrencyReport>, Task> OnLogin;

        public event Func<object, EventArgs, Task> OnDisposed;

        public override Task InitializeConnectionAsync()
        {
            try
            {
                // The returned Task is not awaited, so the connection handler does not wait for
                // subscribers. With several subscribers, Invoke on the multicast delegate returns
                // only the last one's Task.
                Connection.On("NotifyPriceChangeAsync", (List<WebGoldAndCurrencyDetail> listData) =>
                {
                    DataRecieved?.Invoke(listData);
                });

                Connection.On("ClientOnLoginAsync", (List<WebGoldAndCurrencyReport> listData) =>
                {
                    OnLogin?.Invoke(listData);
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        public async Task<ReturnedSaveFuncInfoWithValue<List<WebGoldAndCurrencyReport>>> GetRankedDataAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfoWithValue<List<WebGoldAndCurrencyReport>> ret = new ReturnedSaveFuncInfoWithValue<List<WebGoldAndCurrencyReport>>();

            try
            {
                // A disconnected connection is stopped and reported as an error without invoking
                // the hub.
                if (Connection.State == HubConnectionState.Disconnected)
                {
                    await Connection.StopAsync();
                    return ret.AddError("ارتباط با سرویس برقرار نمیباشد.");
                }

                // InvokeAsync waits for the hub method's return value, with no token or local
                // timeout here.
                var temp = await Connection.InvokeAsync<ReturnedSaveFuncInfoWithValue<List<WebGoldAndCurrencyReport>>>("GetRankedDataAsync");
                // Server-side errors are merged into ret, and the value is copied only when no
                // error resulted.
                ret.AddReturnedValue(temp);

                if (ret.HasError)
                    return ret;

                ret.value = temp.value;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        public async Task NotifyPriceChangeAsync(List<WebGoldAndCurrencyDetail> entities)
        {
            try
            {
                // After StopAsync the send below is still attempted, and any exception it throws
                // is only logged.
                if (Connection.State == HubConnectionState.Disconnected)
                    await Connection.StopAsync();

                // The token source cancels the send after 20 seconds.
                await Connection.SendCoreAsync("SendChangedDataToClientsAsync", new object[] { entities }, new CancellationTokenSource(20000).Token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Guards DisposeAsync so that repeated calls return at once. It is set before the teardown
        /// work, so a failed disposal is not retried.
        /// </summary>
        private bool _isDisposed;
        public override async ValueTask DisposeAsync()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;

                // Clearing DataRecieved before base disposal means price pushes during teardown
                // reach no subscriber. OnLogin subscribers are left in place.
                DataRecieved = null;

                // OnDisposed is raised with this client as sender before the base connection is
                // disposed.
                if (OnDisposed != null)
                    Utilities.RaiseEvent(OnDisposed, this, new EventArgs());

                await base.DisposeAsync();
            }
            catch (Exception ex)
            {
                // Exceptions from disposal are logged, not rethrown.
                Log.Error(ex, "");
            }
        }

    }
}
